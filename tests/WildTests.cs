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

	static string[] Events(string obj) { return Find(obj).GetComponent<PlayMakerFSM>().Fsm.Events.ToArray(); }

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
}
