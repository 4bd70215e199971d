/*
 * Request with no result value that names an object Uid and an owner within a transaction.
 */
using System;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.DeleteObjectInvoker, Ixdario.Business.Server")]
	public class DeleteObjectMethod : VoidServiceMethod
	{
		public Tx Tx;
		public Guid OwnerUid;
		public Guid Uid;
	}
}
