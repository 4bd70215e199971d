/*
 * Search requests sharing member, culture, object type and query fields. There is a paged search
 * returning a Composite and a count returning an int. SurvitMethod returns a Composite without
 * paging and adds optional conversation and channel Uids.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.SearchObjectInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(Ixdario.Business.Composite))]
    public class SearchObjectMethod : PaginateObjectMethod
    {
        public Guid? MemberUid;
        public int CultureId;
        public ObjectType ObjectTypeField;
        public string SearchQuery;
        public int SearchType;
    }

    [Invoker("Ixdario.Business.Server.Services.SearchCountObjectInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(int))]
    public class SearchCountObjectMethod : ServiceMethod<int>
    {
        /// <summary>
        /// Mirrors the search fields of SearchObjectMethod, without paging.
        /// </summary>
        public Guid? MemberUid;
        public int CultureId;
        public ObjectType ObjectTypeField;
        public string SearchQuery;
        public int SearchType;
    }

    [Invoker("Ixdario.Business.Server.Services.SurvitInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(Composite))]
    public class SurvitMethod : ServiceMethod<Composite>
    {
        public Guid? MemberUid;
        public int CultureId;
        public ObjectType ObjectTypeField;
        public string SearchQuery;
        public Guid? ConversationUid;
        public Guid? ChannelUid;
    }
}
