using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player clean (scene, Memory, its own data folder) against the server stand-in, started in-process once.</summary>
public abstract class GameTest : IDisposable
{
	protected static readonly GameServer.Server Server = new GameServer.Server();
	protected static readonly string Url = Server.Start(0);
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "mandrake-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Debug.Output = s => { };
		Player.Start(Url, DataDir);
	}

	public void Dispose()
	{
		Exception[] errors = Engine.Errors.ToArray();
		Engine.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
		// Game code that threw during the job (Unity logs it and goes on) fails the test.
		Assert.Empty(errors);
	}

	/// <summary>A Database bundle zipped from the shipped tables, each table's text passed through edit(table, text).</summary>
	protected static AssetBundle Bundle(Func<string, string, string> edit)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Database")))
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(Path.GetFileName(f)).Open()))
					w.Write(edit(Path.GetFileNameWithoutExtension(f), File.ReadAllText(f)));
		return new AssetBundle(ms.ToArray());
	}

	/// <summary>Runs frames until the condition holds (false after max frames).</summary>
	protected static bool RunUntil(Func<bool> done, int max = 600)
	{
		for (int i = 0; i < max; i++)
		{
			if (done()) return true;
			Engine.Frame();
		}
		return done();
	}

	protected static void Tap(string obj, string method, string arg = null)
	{
		Player.Tap(obj, method, arg);
		Engine.Frames(Player.FramesPerCommand);
	}

	protected static GameObject Find(string name) { return Engine.FindByName(name); }
	/// <summary>The alert windows on screen.</summary>
	protected static int Alerts() { return Engine.Roots.Count(g => g.name == "alertWinFlower(Clone)"); }
	protected static string Text(string name) { return Find(name).GetComponent<UISysFontLabel>().Text; }
	protected static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

	/// <summary>The launch of a new phone up to the title scene: logo, version check, download consent, download, data install.</summary>
	protected static void LaunchToTitle()
	{
		Assert.True(RunUntil(() => Find("agreeddownload(Clone)") != null || Engine.LoadedLevel == Scenes.Title));
		if (Find("agreeddownload(Clone)") != null) Tap("agreeddownload(Clone)", "Continue");
		Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
		Engine.Frames(5);
	}

	/// <summary>A new account from the title (nickname), through the tutorial scene load; returns its uuid.</summary>
	protected static string NewAccount(string nick)
	{
		LaunchToTitle();
		Tap("title", "UserGameStart");
		Tap("nickname", "TypeNickName", nick);
		Tap("nickname", "ConfirmNickName");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "tutorial"));
		return Memory.Instance.uuid;
	}

	/// <summary>A new account, its server copy set up (when given), then the phone started again and the continue chain to the garden; returns the server's copy.</summary>
	protected GameServer.Account NewAccountInGarden(string nick, Action<GameServer.Account> setup = null)
	{
		GameServer.Account account = Server.Accounts[NewAccount(nick)];
		if (setup != null) setup(account);
		ContinueToGarden();
		return account;
	}

	/// <summary>This phone started again: the title and the continue chain to the garden.</summary>
	protected void ContinueToGarden()
	{
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Tap("title", "UserGameStart");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Engine.Frames(20);
	}
}
