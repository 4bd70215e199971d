/*
 * Request with no result that links a child to a parent by Uid, with a rank and optional relation
 * info. The Uids are properties and the rest are public fields.
 */
using System;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.MapObjectInvoker, Ixdario.Business.Server")]
    public class MapObjectMethod : VoidServiceMethod
    {
        private Guid childUid;
        public Guid ChildUid
        {
            get { return childUid; }
            set { childUid = value; }
        }

        private Guid parentUid;
        public Guid ParentUid
        {
            get { return parentUid; }
            set { parentUid = value; }
        }

        public int Rank;
        public RelationInfo RelationInfo;
    }
}
