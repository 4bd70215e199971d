/*
 * The three auto-login states, stored as the integers 0, 1 and 2.
 */
namespace Ixdario.Business
{
  public enum AutoLoginStatus
  {
    Active = 0,
    Inactive = 1,
    Read = 2
  }
}
