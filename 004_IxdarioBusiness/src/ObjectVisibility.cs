/*
 * Who may see an object: the owner, everyone, or the owner's buddies, stored as 0 to 2.
 */
namespace Ixdario.Business
{
  public enum ObjectVisibility
  {
    OwnerOnly = 0,
    Everyone = 1,
    Any = Everyone,
    OnlyMyBuddies = 2
  }
}
