/*
 * A call descriptor with no result whose public fields are the update's arguments. The Invoker
 * attribute names, as a string, the server type that runs it.
 */
using System;


namespace Ixdario.Business.Services.Methods
{
  [Invoker("Ixdario.Business.Server.Services.UpdateObjectInvoker, Ixdario.Business.Server")]
  public class UpdateObjectMethod : VoidServiceMethod
  {
    public Guid OwnerUid;
    public Guid Uid;
    public int CultureId;
    public string Title;
    public string Body;
    public int Visibility;
    public string Tags;
    public string XmlRawData;
    public PropertyList Properties;
  }
}
