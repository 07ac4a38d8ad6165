// Stand-in for the game's server (not rebuilt): starts GameServer on 127.0.0.1 (port from --port N,
// else BEAST_SERVER_PORT, else 5080) and runs until standard input closes or Ctrl+C.
using System;
using System.Threading;

namespace BeastServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5080;
			var env = Environment.GetEnvironmentVariable("BEAST_SERVER_PORT");
			if (!string.IsNullOrEmpty(env)) port = int.Parse(env);
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
			var server = GameServer.Start(port);
			Console.WriteLine("Server listening on http://127.0.0.1:{0}/", server.Port);
			var done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
