// Stand-in for the game server: an HTTP listener on 127.0.0.1 that answers the client's ajax_*.aspx posts and resource files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace GameServer
{
	/// <summary>
	/// The server stand-in. Start(port) listens on 127.0.0.1 and answers every ajax_X.aspx by the
	/// method ajax_X of this class (one partial file per area), and the files under /AssetBundles/.
	/// State lives in memory, one Account per uuid.
	/// </summary>
	public partial class Server
	{
		/// <summary>What Check/Version.cfg answers; the client goes on only when it equals its own CheckVersion.</summary>
		public string VersionValue = Memory.Instance.CheckVersion;
		/// <summary>The content version: what Con_Version.cfg answers and the served Database's setting "Version"; default the shipped one, which the main menu compares with.</summary>
		public string ConVersionValue;

		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

		HttpListener listener;
		Thread thread;
		static long lastKey = 1000;
		static readonly Encoding utf8 = new UTF8Encoding(false);

		/// <summary>Starts listening (port 0 picks a free one) and returns the base URL "http://127.0.0.1:PORT/".</summary>
		public string Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			LoadResources();
			string url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
			return url;
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
			thread.Join(2000);
		}

		void Listen()
		{
			HttpListener l = listener;
			while (l.IsListening)
			{
				HttpListenerContext context;
				try { context = l.GetContext(); }
				catch (Exception) { return; }
				Reply reply;
				try
				{
					lock (this) reply = Handle(context.Request);
				}
				catch (Exception e)
				{
					reply = new Reply { Status = 500, Body = utf8.GetBytes(e.ToString()) };
				}
				try
				{
					context.Response.StatusCode = reply.Status;
					context.Response.ContentType = reply.Type;
					context.Response.ContentLength64 = reply.Body.Length;
					context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
					context.Response.Close();
				}
				catch (Exception) { }
			}
		}

		Reply Handle(HttpListenerRequest request)
		{
			string path = request.Url.AbsolutePath;
			string file = path.Substring(path.LastIndexOf('/') + 1);
			if (path.StartsWith("/AssetBundles/")) return ResourceFile(file);
			if (file.StartsWith("ajax_") && file.EndsWith(".aspx"))
			{
				MethodInfo m = typeof(Server).GetMethod(file.Substring(0, file.Length - 5), BindingFlags.Instance | BindingFlags.NonPublic);
				if (m != null)
				{
					string body;
					using (StreamReader r = new StreamReader(request.InputStream, utf8)) body = r.ReadToEnd();
					return (Reply)m.Invoke(this, new object[] { new Form(body) });
				}
			}
			return new Reply { Status = 404, Type = "text/plain", Body = utf8.GetBytes("not found: " + path) };
		}

		// ---- replies ----

		class Reply
		{
			public int Status = 200;
			public string Type = "text/xml; charset=utf-8";
			public byte[] Body;
		}

		/// <summary>The game's own struct T, written by XmlSerializer as the client reads it back.</summary>
		static Reply Structured<T>(T value)
		{
			MemoryStream m = new MemoryStream();
			using (XmlWriter w = XmlWriter.Create(m, new XmlWriterSettings { Encoding = utf8 }))
				new XmlSerializer(typeof(T)).Serialize(w, value);
			return new Reply { Body = m.ToArray() };
		}

		/// <summary>A structured call's failure: the client hands result and message to its error callback.</summary>
		static Reply Error(int result, string message)
		{
			return Doc(new XElement("Error", new XElement("result", result), new XElement("message", message)));
		}

		/// <summary>The answer of a Request_None_Data call.</summary>
		static Reply Result(int result, string message)
		{
			return Doc(new XElement("Result", new XElement("result", result), new XElement("message", message)));
		}

		/// <summary>A document for Request_Form: the XML declaration, then the root the calling code walks.</summary>
		static Reply Doc(XElement root)
		{
			MemoryStream m = new MemoryStream();
			using (XmlWriter w = XmlWriter.Create(m, new XmlWriterSettings { Encoding = utf8 }))
				new XDocument(root).Save(w);
			return new Reply { Body = m.ToArray() };
		}

		/// <summary>A Request_Form call for an unknown uuid: a failed transport, so the client's error handler runs.</summary>
		static Reply FormFailure(string message)
		{
			Reply r = Error((int)GlobalConsts.ErrorNumber.NotExistAccountFromUUID, message);
			r.Status = 500;
			return r;
		}

		static Reply NoAccount()
		{
			return Error((int)GlobalConsts.ErrorNumber.NotExistAccountFromUUID, "no account for this uuid");
		}

		// ---- state helpers ----

		Account Find(string uuid)
		{
			Account a;
			if (uuid != null && Accounts.TryGetValue(uuid, out a)) return a;
			return null;
		}

		internal static long NewKey()
		{
			return Interlocked.Increment(ref lastKey);
		}

		static int Seconds(TimeSpan span)
		{
			return (int)Math.Floor(span.TotalSeconds);
		}

		/// <summary>The posted form (application/x-www-form-urlencoded); absent fields read as "" or 0.</summary>
		class Form
		{
			readonly Dictionary<string, string> values = new Dictionary<string, string>();

			public Form(string body)
			{
				foreach (string pair in body.Split('&'))
				{
					if (pair.Length == 0) continue;
					int eq = pair.IndexOf('=');
					string name = Decode(eq < 0 ? pair : pair.Substring(0, eq));
					values[name] = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
				}
			}

			static string Decode(string s)
			{
				return Uri.UnescapeDataString(s.Replace('+', ' '));
			}

			public bool Has(string name) { return values.ContainsKey(name); }

			public string this[string name]
			{
				get { string v; return values.TryGetValue(name, out v) ? v : ""; }
			}

			public long Long(string name)
			{
				long l;
				if (long.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
				double d;
				if (double.TryParse(this[name], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)d;
				return 0;
			}

			public int Int(string name) { return (int)Long(name); }
			public short Short(string name) { return (short)Long(name); }
		}
	}
}
