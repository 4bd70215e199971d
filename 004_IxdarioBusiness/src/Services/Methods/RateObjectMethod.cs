/*
 * Request with no result that carries the member, the object Uid and the rating value.
 */
using System;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.RateObjectInvoker, Ixdario.Business.Server")]
    public class RateObjectMethod : VoidServiceMethod
    {
        public Guid MemberUid;
        public Guid Uid;
        public Int32 RatingValue;
    }
}
