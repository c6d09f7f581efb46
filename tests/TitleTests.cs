/*
 * Starts the player at the title scene and drives account creation, continuing, id/password login,
 * Facebook login, password recovery, the privacy notice and the back key. Linked prepares a server
 * account with an id, an encoded password, a recovery answer and a Facebook id. It then restarts
 * the player in a separate data directory that holds no saved uuid for that account. Failures are
 * checked by comparing the newest alertWindow message with msystem.TextLoad. Memory.Instance and
 * the saved strings show which account ended up loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title scene: new account, continue, id/password and Facebook logins, password recovery, privacy, back key.</summary>
public class TitleTests : GameTest
{
	/// <summary>The message of the newest alert window.</summary>
	static string LastAlert()
	{
		// Title alerts are alertWindow clones, not the alertWinFlower ones the garden uses.
		GameObject alert = Engine.Roots.Last(r => r.name == "alertWindow(Clone)");
		return alert.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>().Text;
	}

	/// <summary>A guest account made on this phone, then given an own id/password and a Facebook id on the server (ids differ per test: the server is shared); then another phone at the title.</summary>
	GameServer.Account Linked(string id)
	{
		string uuid = NewAccount("Owl");
		GameServer.Account a = Server.Accounts[uuid];
		// Password and Answer are stored encoded with scr_PasswordEnc.GetEncPassword, while the
		// tests type them in plain text.
		a.AccountType = 2;
		a.Id = id;
		a.Password = scr_PasswordEnc.GetEncPassword("pass1");
		a.Question = "First pet?";
		a.Answer = scr_PasswordEnc.GetEncPassword("cat");
		// The Facebook id is the login id prefixed with fb-, the form the Facebook result strings
		// in FacebookLoginLoadsLinkedAccount carry.
		a.FacebookId = "fb-" + id;
		// A new data directory stands for another phone, so the title starts without this account.
		Player.Start(Url, Path.Combine(DataDir, "phone2"));
		LaunchToTitle();
		return a;
	}

	void OpenOwnLogin()
	{
		// The own-id form is reached through the Facebook_Login selector, then its Owlogue button.
		Tap("Facebook_Login", "Show_Login");
		Tap("LoginSelectTitle(Clone)", "Login_Owlogue");
	}

	[Fact]
	public void NewPlayerNamesAccountAndGoesToTutorial()
	{
		LaunchToTitle();
		Tap("title", "UserGameStart");
		// With no saved account, UserGameStart asks for a nickname.
		Assert.Contains("ShowNickName", Find("title").GetComponent<PlayMakerFSM>().Fsm.Events);
		Tap("nickname", "ConfirmNickName");
		// Confirming an empty nickname gives text 189.
		Assert.Equal(msystem.TextLoad(189), LastAlert());
		Tap("nickname", "TypeNickName", "Mia");
		string server = Memory.Instance.serverUrl;
		Memory.Instance.serverUrl = "http://127.0.0.1:1/";	// the server is down: a few tries, then text 38
		Tap("nickname", "ConfirmNickName");
		// The client retries before alerting, so the wait runs until text 38 is the newest alert.
		Assert.True(RunUntil(() => LastAlert() == msystem.TextLoad(38)));
		Memory.Instance.serverUrl = server;
		Tap("title", "UserGameStart");
		Tap("nickname", "ConfirmNickName");
		// Once the nickname is accepted, the new account goes to the tutorial scene, and its UUID
		// and USERKEY are saved locally to match the server.
		Assert.True(RunUntil(() => Engine.LoadedLevel == "tutorial"));
		Assert.Equal("Mia", Server.Accounts[Memory.Instance.uuid].Nickname);
		Assert.Equal(Memory.Instance.uuid, Load.LoadString("UUID"));
		Assert.Equal(Server.Accounts[Memory.Instance.uuid].UserKey.ToString(), Load.LoadString("USERKEY"));
	}

	[Fact]
	public void ReturningPlayerContinuesToMain()
	{
		string uuid = NewAccount("Mia");
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Player.Tap("title", "UserGameStart");
		// The loading message changes step by step, so each one is collected until main loads.
		HashSet<string> progress = new HashSet<string>();
		Assert.True(RunUntil(() =>
		{
			if (Engine.LoadedLevel == "main") return true;
			progress.Add(Text("title/connectServer/msg"));
			return false;
		}));
		// One of the steps reads text 106 followed by "[ 3 / 5 ]".
		Assert.Contains(msystem.TextLoad(106) + "[ 3 / 5 ]", progress);
		Assert.Equal(uuid, Memory.Instance.uuid);
		Assert.Equal("Mia", Memory.Instance.usernick);
		GameServer.Account account = Server.Accounts[uuid];
		Assert.Equal(account.UserKey.ToString(), Memory.Instance.userkey);
		// The loaded user data equals the server's UserData(), and cool time 3 is present.
		Assert.Equal(account.UserData(), Memory.Instance.LoadUserData);
		Assert.NotNull(Memory.Instance.LoadCoolTime[3]);
		Assert.Equal("wild_pot_1", Memory.Instance.wild_MandrakeData_1["pot_image"]);
	}

	[Fact]
	public void BlockedPlayerSeesBlockWindow()
	{
		string uuid = NewAccount("Bad");
		Server.Accounts[uuid].Blocked = true;
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Tap("title", "UserGameStart");
		Tap("blockuser(Clone)", "OpenHomepage");
		// OpenHomepage opens the homepage, and CloseWin leaves the player at the title.
		Assert.Equal("http://homepage.example/", Application.OpenedURLs.Last());
		Tap("blockuser(Clone)", "CloseWin");
		Assert.Null(Find("blockuser(Clone)"));
		Assert.Equal(Scenes.Title, Engine.LoadedLevel);
	}

	[Fact]
	public void OwnIdLoginLoadsThatAccount()
	{
		GameServer.Account a = Linked("owl1");
		OpenOwnLogin();
		Tap("LoginSelectTitle(Clone)", "Input_ID", "owl1");
		Tap("LoginSelectTitle(Clone)", "Input_PW", "wrong1");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		// A wrong password gives text 103.
		Assert.Equal(msystem.TextLoad(103), LastAlert());
		// A reply with no uuid: text 278, and the connection popup goes.
		Find("title").GetComponent<title_main>().ShowConnectionSever();
		Find("title").SendMessage("LoadOwloginUUID", new UserUniqueKey());
		Assert.Equal(msystem.TextLoad(278), LastAlert());
		Assert.Equal(2000, Find("title/connectServer").transform.position.y);
		// Only the password is retyped; the id stays from before.
		Tap("LoginSelectTitle(Clone)", "Input_PW", "pass1");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Assert.Equal(a.Uuid, Memory.Instance.uuid);
		// userid keeps the id used to log in.
		Assert.Equal("owl1", Memory.Instance.userid);
	}

	[Fact]
	public void OwnIdLoginChecksInput()
	{
		LaunchToTitle();
		OpenOwnLogin();
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		// An empty form gives text 99.
		Assert.Equal(msystem.TextLoad(99), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_ID", "owl-1");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		// An id with a hyphen gives text 102.
		Assert.Equal(msystem.TextLoad(102), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_ID", "nobody");
		Tap("LoginSelectTitle(Clone)", "Input_PW", "abc");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		// A three-character password gives 100, "abcd()" gives 101, and "abcd" passes these checks
		// and reaches the server, which knows no such id and answers 103.
		Assert.Equal(msystem.TextLoad(100), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_PW", "abcd()");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		Assert.Equal(msystem.TextLoad(101), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_PW", "abcd");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		Assert.Equal(msystem.TextLoad(103), LastAlert());
	}

	[Fact]
	public void FacebookLoginLoadsLinkedAccount()
	{
		GameServer.Account a = Linked("owl2");
		Tap("Facebook_Login", "Show_Login");
		Tap("LoginSelectTitle(Clone)", "Login_Facebook");
		Tap("Facebook_Login", "AgreeFacebook");
		// AgreeFacebook calls FB_Login on the plugin, and the result comes back as a string to
		// EventHandler_Facebook.
		Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("FB_Login()"));
		Tap("Facebook_Result", "EventHandler_Facebook", "LoginFailed");
		Assert.Equal(msystem.TextLoad(196), LastAlert());
		Tap("Facebook_Result", "EventHandler_Facebook", "Logout");
		Assert.Equal(msystem.TextLoad(195), LastAlert());
		Tap("Facebook_Result", "EventHandler_Facebook", "x?fb-nobody?token");
		// fb-nobody, between the question marks, matches no account and gives 197, and the
		// connection popup is moved to y 2000.
		Assert.Equal(msystem.TextLoad(197), LastAlert());
		Assert.Equal(2000, Find("title/connectServer").transform.position.y);
		// fb-owl2 matches the FacebookId that Linked gave, so that account loads.
		Tap("Facebook_Result", "EventHandler_Facebook", "x?fb-owl2?token");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Assert.Equal(a.Uuid, Memory.Instance.uuid);
	}

	[Fact]
	public void RecoveredPasswordLogsIn()
	{
		GameServer.Account a = Linked("owl3");
		OpenOwnLogin();
		Tap("LoginSelectTitle(Clone)", "Input_ID", "owl3");
		Tap("LoginSelectTitle(Clone)", "FindPassword");
		// FindPassword shows the stored question for the typed id.
		Assert.Equal("First pet?", Text("LoginSelectTitle(Clone)/answer_question"));
		Tap("LoginSelectTitle(Clone)", "Input_ANSWER", "dog");
		Tap("LoginSelectTitle(Clone)", "ConfirmAnswer");
		// A wrong answer gives 308; the right one opens reset_panel.
		Assert.Equal(msystem.TextLoad(308), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_ANSWER", "cat");
		Tap("LoginSelectTitle(Clone)", "ConfirmAnswer");
		Assert.True(Find("LoginSelectTitle(Clone)/reset_panel").active);
		Tap("LoginSelectTitle(Clone)", "Input_RESETPW1", "new11");
		Tap("LoginSelectTitle(Clone)", "Input_RESETPW2", "new12");
		Tap("LoginSelectTitle(Clone)", "ConfirmResetPass");
		// Two different new passwords give 300. Matching ones reset it and give 309, after which
		// the new password logs in.
		Assert.Equal(msystem.TextLoad(300), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_RESETPW2", "new11");
		Tap("LoginSelectTitle(Clone)", "ConfirmResetPass");
		Assert.Equal(msystem.TextLoad(309), LastAlert());
		Tap("LoginSelectTitle(Clone)", "Input_PW", "new11");
		Tap("LoginSelectTitle(Clone)", "ConfirmOwlogin");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Assert.Equal(a.Uuid, Memory.Instance.uuid);
	}

	[Fact]
	public void PrivacyLinkOpensAndAgreementIsSaved()
	{
		LaunchToTitle();
		Tap("privacy", "showPrivacy1");
		Assert.Equal("http://127.0.0.1/privacy", Application.OpenedURLs.Last());
		Tap("privacy", "showPrivacy2");
		Assert.Equal("http://127.0.0.1/privacy2", Application.OpenedURLs.Last());
		Tap("privacy", "AgreePrivacy");
		// Agreeing stores "1" under PrivacyAgreed, and a restart on the same data directory no
		// longer shows the notice.
		Assert.Equal("1", Load.LoadString("PrivacyAgreed"));
		Assert.Null(Find("privacy"));
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Assert.Null(Find("privacy"));
	}

	[Fact]
	public void BackKeyOpensExitWindow()
	{
		LaunchToTitle();
		Player.Key("Escape");
		// Escape opens exactly one exit panel.
		Assert.Single(Engine.Roots, g => g.name == "exitPanel(Clone)");
		Tap("exitPanel(Clone)", "CloseWin");
		Assert.Null(Find("exitPanel(Clone)"));
		// EscMenu's OpenSysWin opens the panel again so ExitGame can be tapped.
		Tap("EscMenu", "OpenSysWin");
		Tap("exitPanel(Clone)", "ExitGame");
		Assert.True(Application.QuitRequested);
		// QuitRequested is reset so the flag does not carry into other tests.
		Application.QuitRequested = false;
	}
}
