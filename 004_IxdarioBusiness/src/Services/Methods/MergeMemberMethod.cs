/*
 * A call descriptor returning a Member, with MasterUid and OtherUid naming the two members to
 * merge.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
  [Invoker("Ixdario.Business.Server.Services.MergeMemberInvoker, Ixdario.Business.Server")]
  [XmlInclude(typeof(Member))]
  public class MergeMemberMethod : ServiceMethod<Member>
  {
    public Guid MasterUid;
    public Guid OtherUid;
  }
}
