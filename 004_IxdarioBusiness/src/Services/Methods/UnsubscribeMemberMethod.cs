/*
 * A call descriptor with no result that passes a Tx and a Uid to the invoker named on the class.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
  [Invoker("Ixdario.Business.Server.Services.UnsubscribeMemberInvoker, Ixdario.Business.Server")]
  public class UnsubscribeMemberMethod : VoidServiceMethod
  {
    public Tx Tx;
    public Guid Uid;
  }
}
