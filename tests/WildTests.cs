using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The monthly wild mandrake event (issue 13): find, the wild screen, hearts, help, harvest/run away/kick, lists and notices.</summary>
public class WildTests : GameTest
{
	/// <summary>A new account in the garden; the server's copy of it is set up before the phone starts again.</summary>
	GameServer.Account Garden(string nick, Action<GameServer.Account> setup = null)
	{
		string uuid = NewAccount(nick);
		if (setup != null) setup(Server.Accounts[uuid]);
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Tap("title", "UserGameStart");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Engine.Frames(20);
		return Server.Accounts[uuid];
	}

	/// <summary>A Moon Seed plant (month_seed 1: help from 5, full at 20) growing with that gauge and minutes left.</summary>
	static void Plant(GameServer.Account a, int gauge, double minutes = 60, short state = 2)
	{
		a.Wild.State = state;
		a.Wild.SeedId = 1;
		a.Wild.NeedMinGauge = 5;
		a.Wild.MaxGauge = 20;
		a.Wild.CurrentGauge = (short)gauge;
		a.Wild.ExpireAt = DateTime.Now.AddMinutes(minutes);
	}

	/// <summary>Opens the wild screen from the main menu and waits for the panel to show.</summary>
	static void OpenWild()
	{
		Tap("main_btn", "touchWildMandrake");
		Assert.True(RunUntil(() => Find("wild_Panel(Clone)") != null && Events("wild_Panel(Clone)").Contains("showWin")));
	}

	static string[] Events(string obj) { return Find(obj).GetComponent<PlayMakerFSM>().Fsm.Events.ToArray(); }
	static string Alert() { return Engine.Roots.Last(r => r.name == "alertWinFlower(Clone)").transform.FindChild("msg").GetComponent<UISysFontLabel>().Text; }
	static int Hearts() { return msystem.LoadUserData()[8]; }

	[Fact]
	public void HarvestFindsWildMandrake()
	{
		GameServer.Account a = Garden("finder");
		Memory.Instance.month_event_prob1 = Memory.Instance.month_event_prob6 = 10000;
		Tap("pot1/1/flower", "TouchFlower");
		Assert.True(RunUntil(() => a.Wild.State == 2));
		Engine.Frames(5);
		Assert.Equal("2", Memory.Instance.wild_MandrakeData_1["state"]);
		Assert.Contains("showIcon", Events("wild_btn"));
	}

	[Fact]
	public void OpenWildScreenShowsPotAndFriendAskingForHelp()
	{
		GameServer.Account friend = new GameServer.Account { Uuid = "wild-friend", Nickname = "Bee" };
		Plant(friend, 7, 30, 3);
		GameServer.Account a = Garden("opener", x => { Plant(x, 3); x.Friends.Add(friend.Uuid); friend.Friends.Add(x.Uuid); Server.Accounts[friend.Uuid] = friend; });
		OpenWild();
		Assert.Equal("3/20", Label("wild_Panel(Clone)/myInfoWin/win/current_heart_value"));
		Assert.StartsWith("Moon Seed is growing. Time left: 00:5", Text("wild_Panel(Clone)/info_msg"));
		Assert.Equal("Bee", Text("wild_Panel(Clone)/friends/grid/friend0/name"));
		Assert.Equal("7/20", Label("wild_Panel(Clone)/friends/grid/friend0/heart_pt"));
	}

	[Fact]
	public void PutHeartsIntoOwnPlant()
	{
		GameServer.Account a = Garden("giver", x => { Plant(x, 3); x.Heart = 10; });
		OpenWild();
		Tap("wild_Panel(Clone)", "GetWildMandrakeClick");
		Tap("info_detail(Clone)", "ChangeSetCount", "0.5");
		Tap("info_detail(Clone)", "FushHeart");
		Assert.Equal(8, a.Wild.CurrentGauge);
		Assert.Equal(5, Hearts());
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
}
