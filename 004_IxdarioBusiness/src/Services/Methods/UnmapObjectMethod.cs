/*
 * Request with no result value that names a child id and a parent id for the server invoker.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.UmapObjectInvoker, Ixdario.Business.Server")]
	public class UnmapObjectMethod : VoidServiceMethod
	{
		public Guid ChildUid;
		public Guid ParentUid;
	}
}
