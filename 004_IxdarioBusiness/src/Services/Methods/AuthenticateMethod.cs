/*
 * Sign-in request answered with a Member. It carries an Identity, a bag key, an LCID, an object
 * type and a depth, a separate registration transaction, and option flags.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using Ixdario.Business;
using Ixdario.Business.Services;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.AuthenticateInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Member))]
	public class AuthenticateMethod : ServiceMethod<Ixdario.Business.Member>
	{
		public bool EnforceRegistration;
		public bool EnforceRaiseLoginEvent;
		/// <summary>
		/// These DefaultValue(false) flags match bool's default, so they appear in the XML only
		/// when set to true.
		/// </summary>
		[DefaultValue(false)]
		public bool EnforceValidation;
		public Tx Tx;
		public string BagKey;
		public Identity Identity;
		public int LCID;
		public ObjectType ObjectTypeField;
		public int Depth;
		[DefaultValue(false)]
		public bool LoadIdentites;
		[DefaultValue(false)]
		public bool EnforcePwd;
		public Tx RegistrationTx;
	}
}
