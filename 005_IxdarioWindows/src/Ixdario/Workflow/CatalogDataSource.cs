/*
 * Reads and changes the catalog's composites through the add-on's web service.
 */
using Ixdario.Business;
using Ixdario.Business.Services;
using Ixdario.Business.Services.Methods;

namespace Ixdario.Workflow
{
    public class CatalogDataSource
    {
        private static readonly CatalogDataSource instance = new CatalogDataSource();

        public static CatalogDataSource Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Loads the composite's children from the service, when it has none yet.
        /// </summary>
        public void LoadChildren(Composite composite)
        {
            if (composite.HasChilds())
                return;

            GetChildrenObjectMethod method = new GetChildrenObjectMethod();
            method.Uid = composite.Uid;
            method.CultureId = composite.LCID;
            if (MemberController.Instance.Member != null)
                method.MemberUid = MemberController.Instance.Member.Uid;

            using (IServiceProxy proxy = ProxyFactory.CreateProxy())
            {
                Composite loaded = method.Invoke(proxy);
                if (loaded != null)
                    composite.Children.AddRange(loaded.Children);
            }
        }

        /// <summary>
        /// Maps the object into the parent, last, through the service, and adds it to the parent's loaded children.
        /// </summary>
        public void MapObject(Composite child, Composite parent)
        {
            LoadChildren(parent);
            MapObjectMethod method = new MapObjectMethod();
            method.ChildUid = child.Uid;
            method.ParentUid = parent.Uid;
            method.Rank = parent.Children.Count;
            method.RelationInfo = child.RelationInfo;

            using (IServiceProxy proxy = ProxyFactory.CreateProxy())
                method.Invoke(proxy);

            if (!parent.Children.Contains(child))
                parent.Children.Add(child);
        }
    }
}
