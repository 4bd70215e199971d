/*
 * Request to load one Composite by Uid, for an optional member and a culture, with privacy
 * checking on unless it is turned off.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.LoadObjectInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Composite))]
	public class LoadObjectMethod : ServiceMethod<Ixdario.Business.Composite>
	{
		private Nullable<Guid> memberUid;
		public Nullable<Guid> MemberUid
		{
			get { return memberUid; }
			set { memberUid = value; }
		}

		private int cultureId;
		public int CultureId
		{
			get { return cultureId; }
			set { cultureId = value; }
		}

		private Guid uid;
		public Guid Uid
		{
			get { return uid; }
			set { uid = value; }
		}
		/// <summary>
		/// Starts true to match DefaultValue(true), so the XML omits it while true, and a request
		/// read without this element keeps it true.
		/// </summary>
		private bool checkPrivacy = true;
		[DefaultValue(true)]
		public bool CheckPrivacy
		{
			get { return checkPrivacy; }
			set { checkPrivacy = value; }
		}
	}
}
