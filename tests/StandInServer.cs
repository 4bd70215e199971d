using System;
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

		// Composites of stubs/Server/data.xml.
		public static readonly Guid AddonUid = new Guid("e6aa408d-3a96-41f8-9022-2c4375e56c0d");
		public static readonly Guid MemberUid = new Guid("7a6f3c52-3d7e-4f8e-9c55-2b0f3f6c1a01");
		public static readonly Guid EmoticonSetUid = new Guid("2f1c9a7e-5b7d-4c33-a0a4-6d9c1e2b7f10");
		public static readonly Guid BackgroundSetUid = new Guid("2f1c9a7e-5b7d-4c33-a0a4-6d9c1e2b7f11");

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
