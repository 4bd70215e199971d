/*
 * Result type of CreateSessionMethod, carrying just the session id string.
 */
namespace Ixdario.Business.Services.Methods.Session
{
	public class SessionInfo
	{
		public string SessionId;
	}
}
