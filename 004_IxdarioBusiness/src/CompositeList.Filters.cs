/*
 * Narrows a CompositeList by the relation filters of its items. Each method returns a new list
 * through Find, so order and parent are kept and the source list is left untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Ixdario.Business
{
    public partial class CompositeList
        : IList<Composite>, IList
    {
        public CompositeList Filter(string filterName, string filterValue)
        {
            return Find(delegate(Composite c) { return c.RelationInfo == null ? false : c.RelationInfo.ContainsFilter(filterName, filterValue); });
        }

        public CompositeList FilterAnd(RelationInfo filters)
        {
            return Find(delegate(Composite c)
            {
                // Items without RelationInfo never match. An item holding fewer filters than
                // requested cannot contain them all, so it is rejected before any filter is
                // checked. With no requested filters, every item that has RelationInfo matches.
                if (c.RelationInfo == null || c.RelationInfo.Filters.Count < filters.Filters.Count) return false;

                bool result = true;

                foreach (RelationFilter filter in filters.Filters)
                    result = result && c.RelationInfo.ContainsFilter(filter.Name, filter.Value);

                return result;
            });
        }

        public CompositeList FilterOr(RelationInfo filters)
        {
            return Find(delegate(Composite c)
            {
                if (c.RelationInfo == null) return false;

                // Returns on the first filter found; with no requested filters nothing matches.
                foreach (RelationFilter filter in filters.Filters)
                    if (c.RelationInfo.ContainsFilter(filter.Name, filter.Value))
                        return true;

                return false;
            });
        }
    }
}
