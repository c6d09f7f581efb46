/*
 * Drives the tutorial scene and the options window through simulated taps, then checks both the
 * on-screen texts and the records of the in-process game server (Server.Accounts). Every test
 * starts from a fresh account made by NewAccount or NewAccountInGarden, and most then open the
 * options window through OpenOptions. The client state lives in the shared Memory.Instance
 * singleton and in ES2 save files, and the server state lives in Server.Accounts. Tests that
 * change server-wide values (an extra account, the content version) put them back in a finally
 * block so the following tests see the usual setup.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial scene, the options window, the account window, the id and Facebook links, account deletion, the content-version check and the play-time sync.</summary>
public class TutorialOptionTests : GameTest
{
	/// <summary>
	/// The "(Clone)" suffix is the name Unity gives to instantiated prefab copies, so these names
	/// match the runtime windows rather than the prefabs.
	/// </summary>
	const string Win = "tutorial_Win(Clone)", Marker = "tutorial_Marker(Clone)", Option = "optionWindow(Clone)";

	/// <summary>The text of the newest alert window of the main scene (ingame.Alert).</summary>
	static string LastAlert()
	{
		// Returns null rather than throwing when no alert is open, so an assertion on the text
		// fails with a clear message.
		GameObject alert = Engine.Roots.LastOrDefault(r => r.name == "alertWinFlower(Clone)");
		return alert == null ? null : alert.transform.FindChild("msg").GetComponent<UISysFontLabel>().Text;
	}

	/// <summary>Pages through the open talk window(s) of the tutorial.</summary>
	static void Talk()
	{
		// Waits for the first window before paging; without this the loop could exit at once,
		// before the step's talk has appeared.
		Assert.True(RunUntil(() => Find(Win) != null));
		while (Find(Win) != null && Engine.LoadedLevel == "tutorial") Tap(Win, "NextTalkPage");
	}

	/// <summary>
	/// Creates an account already in the garden (tutorial done) and opens the options window that
	/// the tests below find under Option.
	/// </summary>
	void OpenOptions()
	{
		NewAccountInGarden("Opal");
		Tap("main_btn", "touchOption");
	}

	[Fact]
	public void Tutorial_StepsRunAndTheGardenLoads()
	{
		NewAccount("Tutu");
		Assert.True(RunUntil(() => Find(Win) != null));
		Assert.Equal("Welcome to your garden!", Text(Win + "/tuto_talk"));
		// Each step pages through its talk and then presses the highlighted marker, which is what
		// advances the tutorial.
		Talk(); Tap(Marker, "Press");
		Tap("flowerInfo", "Press");	// the cut flower's FSM opens step 2
		Talk();
		Assert.Equal("Now water the flower with the watering can.", Text("tutoAlert(Clone)/msg"));
		Tap(Marker, "Press");
		Talk(); Tap(Marker, "Press");
		Talk();
		// The coin label is read here, after step 5's talk, before the step 6 reward changes it.
		Assert.Equal("40", Label("UI_Coin"));
		Tap(Marker, "Press");
		Talk(); Tap(Marker, "Press");
		Talk();	// step 6 (the book entry, coins 50) leads to step 7, whose marker ends the tutorial
		// The tutorial's book step must have recorded book entry 1 locally before the scene
		// switches to the garden.
		Assert.Equal(1, Memory.Instance.LoadBookDataNormal.Get(1));
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
	}

	[Fact]
	public void Options_ShowVersionAndOpenEachPanel()
	{
		OpenOptions();
		Assert.Equal("Version 1.0.0", Text(Option + "/version"));
		// An account with no linked id or Facebook shows sprite _16; the linking tests below
		// expect _17 once linked.
		Assert.Equal("UI_text_korean_16", Find(Option + "/FacebookBtn").GetComponent<UISprite>().spriteName);
		// The first visit's tutorial window (2052) saves tutorial 7 through ajax_IncTutorialValue.
		while (Find("tutoWin(Clone)") != null) Tap("tutoWin(Clone)", "NextTalkPage");
		// The flag is read from the server account, so this proves the save request arrived and
		// not just a local change.
		Assert.Equal(1, Server.Accounts[Memory.Instance.uuid].Tutorial.Get(7));
		// The eight events are tapped in a row; the panels opened by earlier taps are still
		// checked afterwards, so a later tap must not close them.
		foreach (string m in new[] { "ViewAccount", "ShowMandrakeList", "ShowStoryList", "ShowIllustList", "ShowMailPanel", "ShowAchieve", "ShowHelp", "AccountLogin" })
			Tap(Option, m);
		Assert.True(Find(Option + "/accountPanel").active);
		Assert.True(Find(Option + "/loginPanel").active);
		foreach (string panel in new[] { "book_mandrake_Panel", "book_story_Panel", "book_illust_Panel", "mail_Panel", "achieve_Panel", "help_Panel" })
			Assert.NotNull(Find(panel + "(Clone)"));
	}

	[Fact]
	public void Account_ShowsIdsAndSwitchesPushAndSound()
	{
		OpenOptions();
		Tap(Option, "ViewAccount");
		// The info line shows only the first two dash-separated groups, e.g. uuid "ab-cd-ef" gives
		// "UUID [ ab-cd ]".
		string[] u = Memory.Instance.uuid.Split('-');
		Assert.Equal("UUID [ " + u[0] + "-" + u[1] + " ]", Text(Option + "/accountPanel/accountInfo"));
		// Push starts as "Enable"; one tap flips it to "Disable" both on the server and in the
		// pushconfig save file.
		Tap(Option + "/accountPanel", "PushChange");
		Assert.Equal("Disable", Server.Accounts[Memory.Instance.uuid].Push);
		Assert.Equal("Disable", ES2.Load<string>(Memory.Instance.SavePath + "pushconfig"));
		Tap(Option + "/accountPanel", "MuteSound");
		Tap(Option + "/accountPanel", "MuteMusic");
		// Muting writes 0 to the saved option and sets the live volume on the sound manager.
		Assert.Equal(0f, ES2.Load<float>(Memory.Instance.SavePath + "optionsound"));
		Assert.Equal(0f, OwlSoundManagerComponent.OwlSoundManager.Instance.sfxVolume);
		Assert.Equal(0f, OwlSoundManagerComponent.OwlSoundManager.Instance.bgmVolume);
		// A second tap un-mutes, and the saved music option goes back to 1.
		Tap(Option + "/accountPanel", "MuteMusic");
		Assert.Equal(1f, ES2.Load<float>(Memory.Instance.SavePath + "optionmusic"));
	}

	[Fact]
	public void Account_NewPlayerWithNoIdShowsTheUuidOnly()
	{
		NewAccount("Nova");
		// Skips the tutorial through the main object's EndTutorial event, so the account never
		// registers an id.
		Tap("main", "EndTutorial");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Tap("main_btn", "touchOption");
		Tap(Option, "ViewAccount");
		Assert.StartsWith("UUID [ ", Text(Option + "/accountPanel/accountInfo"));
	}

	[Fact]
	public void Account_PushFailureIsPutBack()
	{
		OpenOptions();
		Tap(Option, "ViewAccount");
		// With the account gone from the server the push request fails, and the local setting must
		// stay "Enable".
		Server.Accounts.Remove(Memory.Instance.uuid);
		Tap(Option + "/accountPanel", "PushChange");
		Assert.Equal("Could not connect to the server. Please try again.", LastAlert());
		Assert.Equal("Enable", Memory.Instance.pushconfig);
	}

	[Fact]
	public void Account_ExitBackToTitleAndRedownload()
	{
		OpenOptions();
		Tap(Option, "ViewAccount");
		Player.Tap(Option + "/accountPanel", "ExitGame");
		Assert.True(Application.QuitRequested);
		// Cleared so the flag set by ExitGame does not carry into the steps that follow.
		Application.QuitRequested = false;
		Tap(Option + "/accountPanel", "GoTitle");
		Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
		// toScene tells the title where UserGameStart leads, so the game returns to the garden.
		Assert.Equal("main", Memory.Instance.toScene);
		Tap("title", "UserGameStart");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Tap("main_btn", "touchOption");
		Tap(Option, "ViewAccount");
		// The file's write time is taken before ReDown; after the relaunch it must be newer, which
		// shows the Database was downloaded again.
		DateTime before = File.GetLastWriteTimeUtc(Path.Combine(DataDir, "Database.unity3d"));
		Tap(Option + "/accountPanel", "ReDown");
		LaunchToTitle();
		Assert.True(File.GetLastWriteTimeUtc(Path.Combine(DataDir, "Database.unity3d")) > before);
		Tap("title", "UserGameStart");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Tap("main_btn", "touchOption");
		Assert.NotNull(Find(Option));
	}

	[Fact]
	public void RegisterId_LinksTheAccount()
	{
		OpenOptions();
		Tap(Option, "AccountLogin");
		Tap(Option + "/loginPanel", "Login_Syderex");
		// Moves to the next security question; the question shown when confirming is the one
		// stored on the server account.
		Tap(Option + "/loginPanel", "ChangeQuestionNext");
		Assert.Equal("What city were you born in?", Text(Option + "/loginPanel/createwindow/msg3_q"));
		Tap(Option + "/loginPanel", "Input_ID", "opal1");
		Tap(Option + "/loginPanel", "Input_PW", "pass1");
		Tap(Option + "/loginPanel", "Input_PW2", "pass1");
		Tap(Option + "/loginPanel", "Input_answer", "Paris");
		Tap(Option + "/loginPanel", "ConfirmOwlogin");
		Assert.Equal("Your account was created.", LastAlert());
		Assert.Equal("opal1", Memory.Instance.userid);
		Assert.Equal("UI_text_korean_17", Find(Option + "/FacebookBtn").GetComponent<UISprite>().spriteName);
		GameServer.Account a = Server.Accounts[Memory.Instance.uuid];
		Assert.Equal("opal1", a.Id);
		Assert.Equal("What city were you born in?", a.Question);
	}

	[Fact]
	public void RegisterId_InputChecksShowTheirTexts()
	{
		OpenOptions();
		Tap(Option, "AccountLogin");
		Tap(Option + "/loginPanel", "Login_Syderex");
		Tap(Option + "/loginPanel", "Input_ID", "op");
		Tap(Option + "/loginPanel", "ConfirmOwlogin");
		// "op" has 2 characters, so the ID length check fails first and no request is made.
		Assert.Equal("The ID must have at least 4 characters.", LastAlert());
		Tap(Option + "/loginPanel", "Input_ID", "opal1");
		Tap(Option + "/loginPanel", "Input_PW", "pass1");
		Tap(Option + "/loginPanel", "Input_PW2", "pass2");
		Tap(Option + "/loginPanel", "ConfirmOwlogin");
		Assert.Equal("The two passwords do not match.", LastAlert());
		Tap(Option + "/loginPanel", "Input_PW2", "pass1");
		Tap(Option + "/loginPanel", "Input_answer", "ab");
		Tap(Option + "/loginPanel", "ConfirmOwlogin");
		Assert.Equal("The answer must have at least 3 characters.", LastAlert());
		// A second server account holding the same id makes the create request fail; the finally
		// block removes it so later tests see the usual account list.
		Server.Accounts["other"] = new GameServer.Account { Uuid = "other", Id = "opal1" };	// another player has the id
		try
		{
			Tap(Option + "/loginPanel", "Input_answer", "Paris");
			Tap(Option + "/loginPanel", "ConfirmOwlogin");
			Assert.Equal("Could not create the account.", LastAlert());
		}
		finally { Server.Accounts.Remove("other"); }
		// The failed create must leave this player's own account without an id.
		Assert.Null(Server.Accounts[Memory.Instance.uuid].Id);
	}

	[Fact]
	public void Facebook_LinksInGame()
	{
		OpenOptions();
		Tap(Option, "FacebookLogin");
		Assert.True(Find(Option + "/FacebookPanel").active);
		Tap(Option, "AgreeFacebook");
		// AndroidJavaObject.Calls records the native calls made, so this proves the Facebook login
		// was started on the Java side.
		Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("FB_Login()"));
		// The result string is split at '?', and its second field becomes the FacebookId checked
		// below.
		Tap("Facebook_Result", "EventHandler_Facebook", "x?opal@mail.example?token1");
		Assert.Equal("Your account is now linked.", LastAlert());
		Assert.True(Memory.Instance.facebookCheck);
		Assert.Equal("opal@mail.example", Server.Accounts[Memory.Instance.uuid].FacebookId);
		Assert.Equal("UI_text_korean_17", Find(Option + "/FacebookBtn").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void Achievement_ClaimedElsewhereIsSyncedOnAnItemClaim()
	{
		// Slot 105 is the play-time value that save_playtime sends (see the content-version test);
		// it is preset here before the garden loads.
		GameServer.Account a = NewAccountInGarden("Ria", x => x.Tutorial.Set(105, 3600));
		// Set on the server after the account is made, so the client still believes the reward is
		// unclaimed.
		a.Tutorial.Set(205, 1);	// "Regular" (item reward) was claimed on another phone
		Tap("main_btn", "touchOption");
		Tap(Option, "ShowAchieve");
		Tap("achieve_Panel(Clone)/listObj/achieve4", "GetReward");
		Assert.True(RunUntil(() => LastAlert() == msystem.TextLoad(339), 60));
		// The claim must copy the server's flag 205 into the local tutorial data.
		Assert.Equal(1, Memory.Instance.LoadTutoData.Get(205));
	}

	[Fact]
	public void DeleteAccount_ClearsKeysAndRestarts()
	{
		OpenOptions();
		string uuid = Memory.Instance.uuid;
		Tap(Option, "ViewAccount");
		Tap(Option + "/accountPanel", "imout");
		Tap(Option + "/accountPanel", "RealyOut");
		// imout and then RealyOut lead to the second confirmation, out_alert2, which AgreeOut
		// answers.
		Assert.True(Find(Option + "/accountPanel/out_alert2").active);
		Player.Tap(Option, "AgreeOut");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "0_logo"));
		Assert.False(Server.Accounts.ContainsKey(uuid));
		// Deleting clears the stored UUID key, so the relaunch from 0_logo starts without an
		// account.
		Assert.Equal("", Load.LoadString("UUID"));
	}

	[Fact]
	public void ContentVersion_NewerIsUpdatedAndPlayTimeSyncs()
	{
		NewAccountInGarden("Cora");
		string shipped = Server.ConVersionValue, resources = Memory.Instance.serverUrl_Resource;
		// Port 1 on the loopback address refuses the connection, so the version file fetch fails
		// without raising an error or showing a window.
		Memory.Instance.serverUrl_Resource = "http://127.0.0.1:1/";	// Con_Version.cfg cannot be fetched: no update offered
		Tap("main_btn", "touchOption");
		// Going to options and back to the main view runs the content-version check again.
		Tap("main_btn", "touchMain");
		Engine.Frames(10);
		Assert.Empty(Engine.Errors);
		Assert.Null(Find("ContentVer(Clone)"));
		Memory.Instance.serverUrl_Resource = resources;
		// The server now lists 2.0.0, which is newer than the shipped version, so the check offers
		// an update.
		Server.ConVersionValue = "2.0.0";
		try
		{
			Tap("main_btn", "touchOption");
			Tap("main_btn", "touchMain");
			Assert.Equal("New content 2.0.0 is ready. Update now?", Text("ContentVer(Clone)/msg"));
			// save_playtime.SaveTime runs each minute by itself.
			Assert.True(RunUntil(() => Server.Accounts[Memory.Instance.uuid].Tutorial.Get(105) > 0, 1900));
			// The server's play time must equal the local value, not just be above zero.
			Assert.Equal(Memory.Instance.LoadTutoData.Get(105), Server.Accounts[Memory.Instance.uuid].Tutorial.Get(105));
			// The update fetches the Database again (its listed version changed), and the garden no longer offers it.
			Tap("ContentVer(Clone)", "GoUpdate");
			Assert.True(RunUntil(() => Engine.LoadedLevel == Scenes.Title));
			Assert.Contains("Contents Ver[2.0.0]", Label("title/VersionObj"));
			Tap("title", "UserGameStart");
			Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
			Tap("main_btn", "touchOption");
			Tap("main_btn", "touchMain");
			// After the update the local version matches the server's, so no new offer appears.
			Assert.Null(Find("ContentVer(Clone)"));
		}
		finally { Server.ConVersionValue = shipped; }
	}
}
