using System.Net;
using System.Net.Sockets;

namespace Ixdario.Tests
{
	/// <summary>
	/// The stand-in service, started once for the test run on a free port of 127.0.0.1, with the
	/// ServiceUrl setting pointed at it.
	/// </summary>
	public static class StandInServer
	{
		public static readonly string Url;

		static StandInServer()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Ixdario.Business.Server.Program.Start(port);
			Url = string.Format("http://127.0.0.1:{0}/", port);
			Ixdario.Windows.Properties.Settings.Default["ServiceUrl"] = Url;
		}
	}
}
