/*
 * Request returning a ReceiveObjectMethodResult, which holds the received Composite and an
 * optional set Uid. The request carries member, culture, object Uid, Tx and Bagkey.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    public class ReceiveObjectMethodResult
    {
        public Composite Object;
        public Guid? SetUid;
    }

    [XmlInclude(typeof(ReceiveObjectMethodResult))]
    [Invoker("Ixdario.Business.Server.Services.ReceiveObjectInvoker, Ixdario.Business.Server")]
    public class ReceiveObjectMethod : ServiceMethod<ReceiveObjectMethodResult>
    {
        public Guid? MemberUid;
        public int CultureId;
        public Guid Uid;
        public Tx Tx;
        public string Bagkey;
    }
}
