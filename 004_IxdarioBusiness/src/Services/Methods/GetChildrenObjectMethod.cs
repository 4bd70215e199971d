/*
 * Requests for an object's children: a paged request returning a Composite and a count request
 * returning an int.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.GetChildrenObjectInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(Ixdario.Business.Composite))]
    public class GetChildrenObjectMethod : PaginateObjectMethod
    {
        public Guid? MemberUid;
        public int CultureId;
        public Guid Uid;
        public ObjectType ObjectTypeField;
        public RuleType CreationRuleType;
    }

    [XmlInclude(typeof(int))]
    [Invoker("Ixdario.Business.Server.Services.GetChildrenCountObjectInvoker, Ixdario.Business.Server")]
    public class GetChildrenCountObjectMethod : ServiceMethod<int>
    {
        /// <summary>
        /// Same filter fields as the paged request but without paging, so a total can be asked for
        /// with the values used for the pages.
        /// </summary>
        public Guid? MemberUid;
        public int CultureId;
        public Guid Uid;
        public ObjectType ObjectTypeField;
        public RuleType CreationRuleType;
    }
}
