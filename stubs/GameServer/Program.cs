// Stand-in for the game server, run as a console program: listens on 127.0.0.1, port from the first argument (default 8080); a second argument is the content version Con_Version.cfg answers; lines typed on its console act as the operator.
using System;
using System.Threading;
using UnityEngine;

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
			// The operator's lines, under the lock requests are handled in: mail NICKNAME ITEMTYPE ITEMID COUNT TITLE, block NICKNAME,
			// check VALUE (what Version.cfg answers), content VALUE (Con_Version.cfg and the served Database's setting Version).
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] w = line.Split(' ', 6);
				try
				{
					lock (server)
					{
						if (w[0] == "mail") server.AddMail(Named(server, w[1]).Uuid, short.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]), w[5], w[5]);
						else if (w[0] == "block") Named(server, w[1]).Blocked = true;
						else if (w[0] == "check") server.VersionValue = w[1];
						else if (w[0] == "content") server.ConVersionValue = w[1];
						else throw new ArgumentException("unknown line");
					}
					Console.WriteLine("done: " + line);
				}
				catch (Exception e) { Console.WriteLine(e.Message); }
			}
			Thread.Sleep(Timeout.Infinite);
		}

		static Account Named(Server server, string nickname)
		{
			foreach (Account a in server.Accounts.Values)
				if (WWW.UnEscapeURL(a.Nickname) == nickname) return a;
			throw new ArgumentException("no account named " + nickname);
		}
	}
}
