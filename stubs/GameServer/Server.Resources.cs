// Stand-in for the game's resource server: Version.cfg, Con_Version.cfg, PatchList.txt, the .unity3d bundles and the notice images.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The bundles AssetBundleLoader downloads at start: every bundle the game opens.</summary>
		public List<string> PatchList = new List<string>();

		readonly Dictionary<string, byte[]> tables = new Dictionary<string, byte[]>();
		static readonly byte[] emptyZip = Zip(new Dictionary<string, byte[]>());
		static readonly byte[] blankPng = BlankPng(64);

		/// <summary>
		/// A blank (transparent) square PNG, its pixels stored uncompressed: a notice picture is more than the 10000 bytes
		/// WebImageDownLoader waits for before it hands the image on (64 pixels give about 16 KB).
		/// </summary>
		static byte[] BlankPng(int size)
		{
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.NoCompression, true)) z.Write(new byte[size * (1 + size * 4)]);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			PngChunk(png, "IHDR", new byte[] { 0, 0, 0, (byte)size, 0, 0, 0, (byte)size, 8, 6, 0, 0, 0 });
			PngChunk(png, "IDAT", pixels.ToArray());
			PngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PngChunk(MemoryStream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			crc = ~crc;
			png.Write(new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
			png.Write(body);
			png.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}

		static string DatabaseFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources", "Database"); }
		}

		/// <summary>Reads the shipped tables that Database.unity3d is zipped from and fills the defaults read from them.</summary>
		void LoadResources()
		{
			if (Directory.Exists(DatabaseFolder))
				foreach (string file in Directory.GetFiles(DatabaseFolder, "*.txt"))
					tables[Path.GetFileName(file)] = File.ReadAllBytes(file);

			if (ConVersionValue == null)
			{
				foreach (Dictionary<string, string> row in ReadTable("setting"))
					if (row["name"] == "Version") ConVersionValue = row["value"];
				if (ConVersionValue == null) ConVersionValue = VersionValue;
			}

			if (PatchList.Count == 0)
			{
				// app_start's bundles, then every bundle a later screen opens (AssetBundleLoader
				// opens only downloaded ones).
				PatchList.Add("Database.unity3d");
				PatchList.Add("Voice.unity3d");
				AddBundle("Illust_0.unity3d");
				foreach (Dictionary<string, string> row in ReadTable("illustInfo")) AddBundle("Illust_" + row["id"] + ".unity3d");
				PatchList.Add("Mandrake_icon.unity3d");
				PatchList.Add("Illust_icon.unity3d");
				PatchList.Add("Illust_friend.unity3d");
				PatchList.Add("House_room.unity3d");
				PatchList.Add("House_chara.unity3d");
				PatchList.Add("Wild_Flower_v2.unity3d");
				PatchList.Add("Mandrake_Fx.unity3d");
				PatchList.Add("Ci_banner.unity3d");
				foreach (Dictionary<string, string> row in ReadTable("eventdetail")) AddBundle("Story_Group_" + row["gid"] + ".unity3d");
				foreach (Dictionary<string, string> row in ReadTable("mandrakeList"))
				{
					AddBundle("Mandrake" + row["id"] + "0.unity3d");
					AddBundle("Mandrake" + row["id"] + "1.unity3d");
				}
			}
		}

		void AddBundle(string file)
		{
			if (!PatchList.Contains(file)) PatchList.Add(file);
		}

		/// <summary>A shipped table as rows of column name to value (tab-separated, header row first).</summary>
		static List<Dictionary<string, string>> ReadTable(string table)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			string file = Path.Combine(DatabaseFolder, table + ".txt");
			if (!File.Exists(file)) return rows;
			string[] lines = File.ReadAllText(file, Encoding.UTF8).Replace("\r", "").Split('\n');
			string[] header = lines[0].Split('\t');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0) continue;
				string[] cells = lines[i].Split('\t');
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Length; c++) row[header[c]] = c < cells.Length ? cells[c] : "";
				rows.Add(row);
			}
			return rows;
		}

		/// <summary>Database.unity3d: the shipped tables (one entry "table.txt" each), the setting "Version" being the content version.</summary>
		byte[] DatabaseZip()
		{
			Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(tables);
			string setting = Encoding.UTF8.GetString(tables["setting.txt"]);
			entries["setting.txt"] = Encoding.UTF8.GetBytes(Regex.Replace(setting, "(?m)^Version\t[^\r\n]*", "Version\t" + ConVersionValue));
			return Zip(entries);
		}

		static byte[] Zip(Dictionary<string, byte[]> entries)
		{
			MemoryStream m = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
				foreach (KeyValuePair<string, byte[]> e in entries)
					using (Stream s = zip.CreateEntry(e.Key).Open()) s.Write(e.Value, 0, e.Value.Length);
			return m.ToArray();
		}

		/// <summary>GET under /AssetBundles/: answered by file name.</summary>
		Reply ResourceFile(string file)
		{
			if (file == "Version.cfg") return Text("<version value=\"" + VersionValue + "\"/>");
			if (file == "Con_Version.cfg") return Text("<version value=\"" + ConVersionValue + "\"/>");
			// A line a file: its name and version (the Database's is the content version; the blank bundles never change).
			if (file == "PatchList.txt") return Text(string.Join("", PatchList.Select(f => f + " " + (f == "Database.unity3d" ? ConVersionValue : "1") + "\n")));
			if (file == "Database.unity3d") return new Reply { Type = "application/octet-stream", Body = DatabaseZip() };
			if (file.EndsWith(".unity3d")) return new Reply { Type = "application/octet-stream", Body = emptyZip };
			if (file.EndsWith(".png")) return new Reply { Type = "image/png", Body = blankPng };
			return new Reply { Status = 404, Type = "text/plain", Body = utf8.GetBytes("not found: " + file) };
		}

		static Reply Text(string text)
		{
			return new Reply { Type = "text/plain; charset=utf-8", Body = utf8.GetBytes(text) };
		}
	}
}
