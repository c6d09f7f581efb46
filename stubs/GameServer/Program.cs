// Stand-in for the game server, run as a console program: listens on 127.0.0.1, port from the first argument (default 8080); a second argument is the content version Con_Version.cfg answers.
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
			if (args.Length > 1) server.ConVersionValue = args[1];
			Console.WriteLine("Game server stand-in at " + server.Start(port));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
