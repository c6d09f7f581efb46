/*
 * Covers startup before any account plays: reading the downloaded database bundle into Memory, the
 * first install and later launches reaching the title, the version check's update and server-down
 * branches, and re-downloading bundles. Tests that rewrite the setting table reload the unchanged
 * bundle in finally.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests : GameTest
{
	[Fact]
	public void DataInstallReadsTheDatabaseBundleIntoMemory()
	{
		app_start app = new GameObject("update").AddComponent<app_start>();
		// The downloaded settings weigh mandrake 0 twice and mandrake 3 once.
		app.SendMessage("SetDatabase", Bundle((table, text) => table != "setting" ? text : string.Join("\n",
			text.Split('\n').Select(l => l.StartsWith("mandprob_") ? l.Split('\t')[0] + "\t" + (l.StartsWith("mandprob_0\t") ? "2" : l.StartsWith("mandprob_3\t") ? "1" : "0") : l))));
		try
		{
			// Weights expand into one index entry per unit of weight: 2 × 0 and 1 × 3 give [0, 0,
			// 3].
			Assert.Equal(new[] { 0, 0, 3 }, Memory.Instance.mandprobindex);
			Assert.Equal(OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "heartMax_v2")[0]["value"], Memory.Instance.heartMax.ToString());
			// Memory's mandrake list holds as many entries as mandrakeList has rows with show set
			// to 1.
			Assert.Equal(OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("mandrakeList", "show", "1").Count, Memory.Instance.GetMandrakeList.Count);
		}
		finally
		{
			OwlDataAssetComponent.OwlDataAssetManager.Instance.UpdateDB(Bundle((table, text) => text), "setting");
		}
	}

	[Fact]
	public void LaunchOnANewPhoneAndAgainReachesTheTitle()
	{
		Assert.True(RunUntil(() => Find("agreeddownload(Clone)") != null));
		Tap("agreeddownload(Clone)", "Continue");
		// During the download, the file name label starts with text 141 up to its first '/', and
		// the count label has an "x / y" form.
		Assert.True(RunUntil(() => Text("update/fileName").StartsWith(msystem.TextLoad(141).Split('/')[0]) && Label("update/fileCount").Contains(" / ")));
		Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
		Assert.NotNull(Memory.Instance.mailPanel);
		Assert.Contains("Client Version[" + Memory.Instance.Version + "]", Label("title/VersionObj"));
		Assert.True(File.Exists(Path.Combine(DataDir, "Database.unity3d")));

		// A second launch on the same data directory already has the bundles, so no download
		// prompt appears. The title shows the first two dash-separated parts of the uuid.
		string uuid = NewAccount("Lena");
		Player.Start(Url, DataDir);
		Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
		Assert.Null(Find("agreeddownload(Clone)"));
		Assert.Contains("UUID[" + string.Join("-", uuid.Split('-').Take(2)) + "]", Label("title/VersionObj"));
	}

	[Fact]
	public void VersionCheckSendsToTheUpdatePageOrTheServerDownImage()
	{
		try
		{
			Server.VersionValue = "0.9";
			// A server version of 0.9 brings up the update button, which opens the update page.
			Assert.True(RunUntil(() => Find("update/moveUpdate") != null && Find("update/moveUpdate").active, 30));
			Application.OpenedURLs.Clear();
			Tap("update", "MoveUpdatePage");
			Assert.Equal(new[] { "http://127.0.0.1/update" }, Application.OpenedURLs);

			Server.VersionValue = "1";
			// With version 1, closing the server-down window makes it fire showWin again.
			Tap("update/ServerDown", "CloseWin");
			Assert.Contains("showWin", Find("update/ServerDown").GetComponent<PlayMakerFSM>().Fsm.Events);

			Server.VersionValue = Memory.Instance.CheckVersion;
			string resources = Memory.Instance.serverUrl_Resource;
			Memory.Instance.serverUrl_Resource = "http://127.0.0.1:1/";	// Version.cfg cannot be fetched: the window again
			Tap("update/ServerDown", "CloseWin");
			// A second showWin in the FSM's event list shows the window came back.
			Assert.True(RunUntil(() => Find("update/ServerDown").GetComponent<PlayMakerFSM>().Fsm.Events.Count(e => e == "showWin") == 2, 30));
			Memory.Instance.serverUrl_Resource = resources;
			// With the resource address restored, the check passes and the download prompt
			// appears.
			Tap("update/ServerDown", "CloseWin");
			Assert.True(RunUntil(() => Find("agreeddownload(Clone)") != null, 30));
		}
		finally { Server.VersionValue = Memory.Instance.CheckVersion; }
	}

	[Fact]
	public void ReDownloadFetchesEveryBundleAgain()
	{
		LaunchToTitle();
		string voice = Path.Combine(DataDir, "Voice.unity3d"), database = Path.Combine(DataDir, "Database.unity3d");
		DateTime installed = File.GetLastWriteTimeUtc(database);
		// Only Voice.unity3d is deleted. The update scene fetches it again and leaves the database
		// file's write time unchanged.
		File.Delete(voice);
		Application.LoadLevel("update");
		Engine.Frame();
		Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
		Assert.True(File.Exists(voice));
		Assert.Equal(installed, File.GetLastWriteTimeUtc(database));

		Application.LoadLevel("update");
		Engine.Frame();
		Tap("update", "ShowReDownLoadWindow");
		// The redownload window fetches every bundle, so the database's write time changes.
		Tap("redownload(Clone)", "Continue");
		Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
		Assert.NotEqual(installed, File.GetLastWriteTimeUtc(database));
	}
}
