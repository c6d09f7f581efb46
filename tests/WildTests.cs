/*
 * Drives the monthly wild mandrake event through taps on the garden and on the wild screen, with
 * the server-side account seeded first through the setup callback of NewAccountInGarden. Plant and
 * Friend write the Wild record and the friend links straight into Server.Accounts, so the client
 * loads them when the garden opens. Each test then checks three things: the server's Wild state (2
 * while growing, 3 once help was asked, 1 after a harvest, run-away or kick); the local user data
 * read through msystem.LoadUserData (index 1 coins, 2 stars, 8 hearts); and the texts shown.
 * GivesUp points the client at an unreachable server and waits for the retry loop to end in one
 * more alert.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The monthly wild mandrake event (issue 13): find, the wild screen, hearts, help, harvest/run away/kick, lists and notices.</summary>
public class WildTests : GameTest
{
	GameServer.Account Garden(string nick, Action<GameServer.Account> setup = null) { return NewAccountInGarden(nick, setup); }

	/// <summary>A Moon Seed plant (month_seed 1: help from 5, full at 20) growing with that gauge and minutes left.</summary>
	static void Plant(GameServer.Account a, int gauge, double minutes = 60, short state = 2)
	{
		// State 2 is the growing state that HarvestFindsWildMandrake waits for; state 3 is what
		// HelpMe sets.
		a.Wild.State = state;
		a.Wild.SeedId = 1;
		a.Wild.NeedMinGauge = 5;
		a.Wild.MaxGauge = 20;
		a.Wild.CurrentGauge = (short)gauge;
		// A negative number of minutes makes the plant already expired, as
		// PlantRunsAwayWhenTimeIsUp uses; 60 minutes shows as "00:59" once a moment has passed.
		a.Wild.ExpireAt = DateTime.Now.AddMinutes(minutes);
	}

	/// <summary>Opens the wild screen from the main menu and waits for the panel to show.</summary>
	static void OpenWild()
	{
		Tap("main_btn", "touchWildMandrake");
		// Waits for the panel and for its FSM to hold showWin before the test reads any label.
		Assert.True(RunUntil(() => Find("wild_Panel(Clone)") != null && Events("wild_Panel(Clone)").Contains("showWin")));
	}

	static string[] Events(string obj) { return Find(obj).GetComponent<PlayMakerFSM>().Fsm.Events.ToArray(); }
	/// <summary>
	/// Uses Last, so unlike LastOrDefault it throws when no alert is open.
	/// </summary>
	static string Alert() { return Engine.Roots.Last(r => r.name == "alertWinFlower(Clone)").transform.FindChild("msg").GetComponent<UISysFontLabel>().Text; }
	static int Hearts() { return msystem.LoadUserData()[8]; }

	[Fact]
	public void HarvestFindsWildMandrake()
	{
		GameServer.Account a = Garden("finder");
		// Raised so that tapping the flower leads to a find, which the wait below depends on.
		Memory.Instance.month_event_prob1 = Memory.Instance.month_event_prob6 = 10000;
		Tap("pot1/1/flower", "TouchFlower");
		Assert.True(RunUntil(() => a.Wild.State == 2));
		// A few frames let the client copy the found state into wild_MandrakeData_1.
		Engine.Frames(5);
		Assert.Equal("2", Memory.Instance.wild_MandrakeData_1["state"]);
		Assert.Contains("showIcon", Events("wild_btn"));
		Assert.False(Find("wildFxPanel").active);
	}

	[Fact]
	public void OpenWildScreenShowsPotAndFriendAskingForHelp()
	{
		// The friend is in state 3 (asking for help), which is what puts Bee into the friends
		// grid.
		Garden("opener", x => { Plant(x, 3); Plant(Friend("wild-friend", "Bee", x), 7, 30, 3); });
		OpenWild();
		Assert.Equal("3/20", Label("wild_Panel(Clone)/myInfoWin/win/current_heart_value"));
		Assert.StartsWith("Moon Seed is growing. Time left: 00:5", Text("wild_Panel(Clone)/info_msg"));
		Assert.Equal("Bee", Text("wild_Panel(Clone)/friends/grid/friend0/name"));
		Assert.Equal("7/20", Label("wild_Panel(Clone)/friends/grid/friend0/heart_pt"));
	}

	[Fact]
	public void PutHeartsIntoOwnPlant()
	{
		// 30 * 60 minutes is 30 hours; the timer counts the whole day into the hours, e.g. "29:59"
		// rather than a day count.
		GameServer.Account a = Garden("giver", x => { Plant(x, 3, 30 * 60); x.Heart = 10; });
		OpenWild();
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		// 30 hours left: the days count into the hours.
		Assert.StartsWith("Moon Seed is growing. Time left: 29:5", Text("wild_Panel(Clone)/info_msg"));
		Assert.StartsWith("Moon Seed is growing. Time left: 29:5", Text("info_detail(Clone)/info_msg"));
		// Half of the 10 hearts is chosen, so 5 go into the plant: the gauge goes 3 to 8 and the
		// hearts 10 to 5.
		Tap("info_detail(Clone)", "ChangeSetCount", "0.5");
		Tap("info_detail(Clone)", "FushHeart");
		Assert.Equal(8, a.Wild.CurrentGauge);
		Assert.Equal(5, Hearts());
		Assert.Null(Find("info_detail(Clone)"));
		Assert.Equal("8/20", Label("wild_Panel(Clone)/myInfoWin/win/current_heart_value"));
	}

	[Fact]
	public void NoHeartsChosenShowsText233()
	{
		Garden("chooser", x => { Plant(x, 3); x.Heart = 10; });
		OpenWild();
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Tap("info_detail(Clone)", "FushHeart");
		Assert.Equal("Give 0 hearts.", Alert());
	}

	[Fact]
	public void TooFewHeartsShowsText91()
	{
		Garden("spender", x => { Plant(x, 3); x.Heart = 10; });
		OpenWild();
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Tap("info_detail(Clone)", "ChangeSetCount", "0.5");
		// Replaces the local user data after choosing, which leaves fewer hearts than the amount
		// picked.
		Memory.Instance.LoadUserData = "USER#DATA_50_20_1_1_0_0_0_2";
		Tap("info_detail(Clone)", "FushHeart");
		Assert.Equal("You do not have enough /t. Go to the shop?", Alert());
	}

	/// <summary>
	/// Links both sides (each account lists the other) and registers the friend on the server, so
	/// either player's friend list finds it.
	/// </summary>
	static GameServer.Account Friend(string uuid, string nick, GameServer.Account a)
	{
		GameServer.Account f = new GameServer.Account { Uuid = uuid, Nickname = nick };
		f.Friends.Add(a.Uuid);
		a.Friends.Add(uuid);
		Server.Accounts[uuid] = f;
		return f;
	}

	[Fact]
	public void AskFriendsForHelp()
	{
		// Gauge 6 is at least NeedMinGauge 5, which is why the help button is shown.
		GameServer.Account a = Garden("asker", x => Plant(x, 6));
		OpenWild();
		Assert.True(Find("wild_Panel(Clone)/helpme_btn").active);
		Tap("wild_Panel(Clone)", "HelpMe");
		Assert.Equal(3, a.Wild.State);
		Assert.Equal("You asked your friends for help.", Alert());
		Assert.True(Find("wild_Panel(Clone)/helping_msg").active);
	}

	[Fact]
	public void HelpAFriend()
	{
		GameServer.Account friend = null;
		// The friend is caught from the setup callback so the test can read its gauge afterwards.
		GameServer.Account a = Garden("helper", x => { friend = Friend("wild-friend-2", "Bee", x); Plant(friend, 7, 30, 3); });
		OpenWild();
		int coins = a.Money, stars = a.Star;
		Tap("wild_Panel(Clone)/friends/grid/friend0", "GiveHelpBtn");
		Assert.Equal(8, friend.Wild.CurrentGauge);
		// The reward text starts with an amount and a kind, e.g. "3 coins"; only the named kind
		// may grow, by that amount.
		string[] got = Text("help_result_panel(Clone)/image/msg").Split(' ');
		Tap("wild_Panel(Clone)", "CloseResult");
		Assert.Null(Find("help_result_panel(Clone)"));
		int n = int.Parse(got[0]);
		Assert.Equal(got[1] == "coins" ? coins + n : coins, a.Money);
		Assert.Equal(got[1] == "stars" ? stars + n : stars, a.Star);
		// Local user data must match the server after the reward.
		Assert.Equal(a.Money, msystem.LoadUserData()[1]);
		Assert.Equal(a.Star, msystem.LoadUserData()[2]);
	}

	/// <summary>The server goes down: the request is tried again a few times, then text 38 shows and the connection overlay goes.</summary>
	static void GivesUp(int alerts)
	{
		// Port 1 refuses the connection; the wait needs exactly one new alert, so the retries must
		// not show one each.
		Memory.Instance.serverUrl = "http://127.0.0.1:1/";
		Assert.True(RunUntil(() => Alerts() == alerts + 1 && Find("connectSeverOBJ(Clone)") == null));
		Assert.Equal("Could not connect to the server. Please try again.", Alert());
	}

	[Fact]
	public void FindWithTheServerDown()
	{
		Garden("offline-finder");
		Memory.Instance.month_event_prob1 = Memory.Instance.month_event_prob6 = 10000;
		Player.Tap("pot1/1/flower", "TouchFlower");
		// The server is cut only once the find has started, so the failing request is the find
		// itself.
		Assert.True(RunUntil(() => Memory.Instance.checkWildMandrake));
		GivesUp(Alerts());
		Assert.False(Find("wildFxPanel").active);
	}

	[Fact]
	public void WildScreenWithTheServerDown()
	{
		// The friends' plants are asked once more when the plant's time is found run out; the server is down by then.
		Garden("offline", x => Plant(x, 6, -1));
		Player.Tap("main_btn", "touchWildMandrake");
		Assert.True(RunUntil(() => Find("wild_Panel(Clone)") != null && Find("wild_Panel(Clone)/myInfoWin").active));
		GivesUp(Alerts());
		// Opened again while the server is down.
		Tap("main_btn", "touchMain");
		int alerts = Alerts();
		Player.Tap("main_btn", "touchWildMandrake");
		GivesUp(alerts);
	}

	[Fact]
	public void HarvestGrownWildMandrake()
	{
		// Gauge 20 equals MaxGauge, so the button harvests instead of opening the heart window.
		GameServer.Account a = Garden("harvester", x => Plant(x, 20));
		OpenWild();
		int coins = a.Money;
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Assert.Equal(1, a.Wild.State);
		int id = a.Wild.AcquiredMandrakeId;
		// The harvested mandrake is one of 42, 43 or 44, and the book entry and the 30 coins are
		// checked for that id.
		Assert.Contains(id, new[] { 42, 43, 44 });
		Assert.Equal(1, a.BookNormal.Get(id));
		Assert.Equal(coins + 30, a.Money);
		Assert.Equal(a.Money, msystem.LoadUserData()[1]);
		Assert.Equal("You got Wild" + Environment.NewLine + "Mandrake " + id, Text("GetMandrakeFX(Clone)/name_txt"));
		Assert.False(Find("wild_Panel(Clone)/myInfoWin").active);
		Tap("wild_Panel(Clone)", "CloseMandrakeFx");
		Assert.Null(Find("GetMandrakeFX(Clone)"));
	}

	[Fact]
	public void PlantRunsAwayWhenTimeIsUp()
	{
		GameServer.Account a = Garden("late", x => Plant(x, 6, -1));
		OpenWild();
		// An expired plant changes the heart button to "Let it go", and tapping it ends the event
		// like a harvest (state 1).
		Assert.Equal("Let it go", Text("wild_Panel(Clone)/myInfoWin/win/btn_setheart/UISysFontLabel"));
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Assert.Equal(1, a.Wild.State);
		Assert.Equal("1", Memory.Instance.wild_MandrakeData_1["state"]);
		Assert.NotNull(Find("RunMandrakeFX(Clone)"));
	}

	[Fact]
	public void KickWildMandrakeOut()
	{
		GameServer.Account a = Garden("kicker", x => Plant(x, 3));
		OpenWild();
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Tap("info_detail(Clone)", "Show_wildKick");
		// The kick costs 50 coins, and after paying the account has 0 both on the server and
		// locally.
		Assert.Equal("50", Label("kick_win(Clone)/price"));
		Tap("kick_win(Clone)", "KickWildMandrakeBtn");
		Assert.Equal(1, a.Wild.State);
		Assert.Equal(0, a.Money);
		Assert.Equal(0, msystem.LoadUserData()[1]);
		Assert.NotNull(Find("RunMandrakeFX(Clone)"));
	}

	[Fact]
	public void KickWithTooFewCoinsShowsText7()
	{
		// 10 coins is below the 50 price, so the kick is refused and the plant stays growing.
		GameServer.Account a = Garden("poor", x => { Plant(x, 3); x.Money = 10; });
		OpenWild();
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Tap("info_detail(Clone)", "Show_wildKick");
		Tap("kick_win(Clone)", "KickWildMandrakeBtn");
		Assert.Equal("You do not have enough coins.", Alert());
		Assert.Equal(2, a.Wild.State);
	}

	[Fact]
	public void HelpListIconsAndNotices()
	{
		Garden("lister", x => { Plant(x, 6); x.Wild.Helpers.Add(Friend("wild-friend-3", "Bee", x).Uuid); });
		OpenWild();
		Tap("wild_Panel(Clone)", "Show_friendList");
		// Row 2 is the seed bonus and row 3 the helper; the same row is read again after opening
		// the list from the heart window.
		Assert.Equal("Seed bonus: Moon Seed", Text("helpList_Panel(Clone)/helpList_Grid/list_2/msg"));
		Assert.Equal("Bee helped you.", Text("helpList_Panel(Clone)/helpList_Grid/list_3/msg"));
		Tap("helpList_Panel(Clone)", "ShowBonusHelp");
		Tap("about_bonus_panel(Clone)", "CloseWin");
		Assert.Null(Find("about_bonus_panel(Clone)"));
		Tap("helpList_Panel(Clone)", "Close_HelpList");
		// The heart window opens the same list.
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Tap("info_detail(Clone)", "Show_friendList");
		Assert.Equal("Bee helped you.", Text("helpList_Panel(Clone)/helpList_Grid/list_3/msg"));
		Tap("wild_Panel(Clone)", "Open_iconList");
		Assert.Equal("Moon Seed", Text("iconList_Panel(Clone)/iconList_title"));
		Assert.Equal("Book_icon_empty", Find("iconList_Panel(Clone)/iconList_icon_n/normal0").GetComponent<tk2dBaseSprite>().CurrentSpriteName);
		Assert.Contains("Show", Events("wild_notice"));
		Assert.NotNull(Find("wild_notice").renderer.material.mainTexture);
		Assert.NotNull(Find("wild_banner").renderer.material.mainTexture);
		Tap("wild_notice", "CloseWin");
		// Closing the notice stores its key in the save file.
		Assert.Equal("notice_1", ES2.Load<string>(Memory.Instance.SavePath + "month_event_notice"));
	}
}
