/*
 * Abstract base for paged requests returning a Composite; StartRowIndex and MaximumRows select the
 * page.
 */
namespace Ixdario.Business.Services.Methods
{
    [System.Xml.Serialization.XmlInclude(typeof(Ixdario.Business.Composite))]
    public abstract class PaginateObjectMethod : ServiceMethod<Composite>
    {
        public int StartRowIndex;
        public int MaximumRows;
    }
}
