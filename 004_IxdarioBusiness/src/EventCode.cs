/*
 * OptOut and LogIn share the value 0, and OptIn and LogOut share 1, so each pair is the same
 * value.
 */
namespace Ixdario.Business
{
  public enum EventCode
  {
      OptOut = 0,
      OptIn = 1,
      LogIn = 0,
      LogOut = 1,
      ToolBarDisplayed = 10,
      SystemChecking = 11,
      AppShutClosed = 12,
      PostActionDone = 20
      
  }
}
