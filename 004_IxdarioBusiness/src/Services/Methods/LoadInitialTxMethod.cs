/*
 * A call descriptor returning a Tx. XmlInclude lets the XML serializer handle the Tx type.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
  [Invoker("Ixdario.Business.Server.Services.LoadInitialTxInvoker, Ixdario.Business.Server")]
  [XmlInclude(typeof(Tx))]
  public class LoadInitialTxMethod : ServiceMethod<Tx>
  {
    public string SessionId;
    public int EventType;
  }
}
