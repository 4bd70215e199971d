/*
 * A composite content object tagged as ObjectType.AdKeyword, with no members of its own.
 */
using Ixdario.Business;

namespace Ixdario.Business
{
  public class AdKeyword : Composite
  {
    #region Contructors
    public AdKeyword()
      :base(ObjectType.AdKeyword)
    {}
    #endregion
  }
}
