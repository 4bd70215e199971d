/*
 * Load request that adds an object type field and an optional Depth.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.DrillDownObjectInvoker, Ixdario.Business.Server")]
    public class DrillDownObjectMethod : LoadObjectMethod
    {
        public ObjectType ObjectTypeField;
        public int? Depth;
    }
}
