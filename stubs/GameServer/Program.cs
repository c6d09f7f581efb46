// Stand-in for the game server, run as a console program: listens on 127.0.0.1, port from the first argument (default 8080).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			Server server = new Server();
			Console.WriteLine("Game server stand-in at " + server.Start(port));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
