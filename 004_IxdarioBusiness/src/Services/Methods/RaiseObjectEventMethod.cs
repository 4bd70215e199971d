/*
 * Request raising an event with a type and a code on object Uid for the RxUids list, answered with
 * an ObjectState; RxUids starts empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.RaiseObjectEventInvoker, Ixdario.Business.Server")]
	public class RaiseObjectEventMethod : ServiceMethod<ObjectState>
	{
		public Tx Tx;
		public List<Guid> RxUids;
		public Guid Uid;
		public EventType EventType;
		public int EventCode;
		/// <summary>
		/// Obsolete with the error flag, so any code referencing this field fails to compile; the
		/// message points to Tx.Referer.
		/// </summary>
		[Obsolete("Please use TX referer instead!", true)]
		public string Referer;
		public string Bagkey;

		public RaiseObjectEventMethod()
		{
			RxUids = new List<Guid>();
		}
	}
}
