using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The shop, store purchases, the month-seed pass, the ad wall, mail, achievements, help and the review reward (issue 10), driven as the player taps them.</summary>
public class ShopMailTests : GameTest
{
	const string Shop = "shopPanel(Clone)";
	const string Items = "shopPanel(Clone)/panel/itemList/grid/";
	static readonly string NL = Environment.NewLine;

	/// <summary>A new account, its server state set up, then the phone started again into the garden.</summary>
	Account Garden(Action<Account> setup)
	{
		Account a = Server.Accounts[NewAccount("shopper")];
		setup(a);
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Tap("title", "UserGameStart");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Engine.Frames(20);
		return a;
	}

	/// <summary>The shop opened from the menu on a tab; waits for the catalogue.</summary>
	static void OpenShop(string tab)
	{
		Tap("main_btn", "touchShop");
		Assert.True(RunUntil(() => Find(Shop) != null && Find(Shop).GetComponent<PlayMakerFSM>().Fsm.Events.Contains("view")));
		if (tab != null) Tap(Shop, tab);
	}

	static string Alert() { return Engine.Roots.Last(g => g.name == "alertWinFlower(Clone)").transform.FindChild("msg").GetComponent<UISysFontLabel>().Text; }
	static int Alerts() { return Engine.Roots.Count(g => g.name == "alertWinFlower(Clone)"); }
	static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }
	static int Star() { return msystem.LoadUserData()[2]; }

	/// <summary>Buys shop slot n of the open tab: the item's button, then yes in the confirm window.</summary>
	static void Buy(int n)
	{
		Tap(Items + "item" + n, "BuyItem");
		Tap("confirmWin(Clone)", "PressConfirm");
		Engine.Frames(20);
	}

	[Fact]
	public void ShopShowsCatalogueOfEachTab()
	{
		Garden(a => a.Heart = 3);
		OpenShop(null);
		// touchShop opens tab 5, the watering cans.
		Assert.Equal("UI_btn_normal_03", Sprite(Shop + "/CateMenu/Grid/tab5/Background"));
		Assert.Equal("One watering can." + NL + "(1 Watering cans)", Text(Items + "item0/item"));
		Assert.Equal("300", Label(Items + "item0/price"));
		Assert.Equal("UI_coin_so", Sprite(Items + "item0/price_icon"));
		Assert.False(Find(Items + "item2").active);
		Assert.Equal("hearts 3", Text(Shop + "/heartPointObj"));
		Assert.Equal("Watering cans 0", Text(Shop + "/watercountObj"));
		Tap(Shop, "ViewCate0");
		Assert.Equal("item_bank_04", Sprite(Items + "item0/icon"));
		Assert.Equal("1100", Label(Items + "item0/price"));
		Assert.Equal("UI_cash_so", Sprite(Items + "item0/price_icon"));
		Assert.Equal("10%", Text(Items + "item1/discount"));
		Assert.Equal("UI_btn_normal_03", Sprite(Shop + "/CateMenu/Grid/tab0/Background"));
	}

	[Fact]
	public void BuyHeartsWithStars()
	{
		Account a = Garden(x => { });
		OpenShop("ViewCate1");
		Buy(0);
		Assert.Equal("Purchase complete.", Alert());
		Assert.Equal(15, Star());
		Assert.Equal(5, msystem.LoadUserData()[8]);
		Assert.Equal("15", Label("main/eruObj"));
		Assert.Equal(15, a.Star);
		Assert.Equal(5, a.Heart);
		Assert.Equal("hearts 5", Text(Shop + "/heartPointObj"));
	}
}
