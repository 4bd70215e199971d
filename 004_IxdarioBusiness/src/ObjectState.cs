/*
 * Object states with one bit each from Invited to Invalidated, plus Initial at 0, Nil at -1 and
 * Unknown at -666, all outside the bits.
 */
namespace Ixdario.Business
{
  public enum ObjectState
  {
      Unknown = -666,
      Nil = -1,
      Initial = 0,
      Invited = 0x01,
      Validated = 0x02,
      Active = 0x04,
      Inactive = 0x08,
      Dead = 0x10,
      XmppActive = 0x20,
      Invalidated = 0x40
  }
}
