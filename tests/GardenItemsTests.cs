/*
 * Exercises the garden's paid and timed features against the server: flower slots, pots and pot
 * upgrades, the sprinkler and heart lamp, the rain gift, the ladybug, the star lottery and moves
 * between areas. Each test makes a fresh account in the garden, taps objects by path and method,
 * and compares the phone's stored user data, read through msystem.LoadUserData, with the server's
 * account record. Several tests change the server record behind the phone's back, so the buy meets
 * a mismatch and the phone must show message 339 and take the server's values. Values that depend
 * on a server reply are awaited with RunUntil, because replies arrive over frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The garden's flower slots, pots, install items, ladybug, star lottery and areas (issue 9).</summary>
public class GardenItemsTests : GameTest
{
	/// <summary>
	/// Looked up on every read, so it always follows the account Memory currently holds.
	/// </summary>
	GameServer.Account Account { get { return Server.Accounts[Memory.Instance.uuid]; } }
	/// <summary>
	/// Reloaded on every read. As the asserts pair them, index 1 is coins (equal to Account.Money),
	/// 2 stars, 3 pot 1's level, 6 pot 4's level and 8 hearts.
	/// </summary>
	static int[] User { get { return msystem.LoadUserData(); } }
	/// <summary>
	/// The latest root with that name, so with several alerts open the newest one is read.
	/// </summary>
	static GameObject Last(string name) { return Engine.Roots.Last(r => r.name == name); }
	static string LastAlert() { return Last("alertWinFlower(Clone)").transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>().Text; }

	[Fact]
	public void BuyFlowerSlot()
	{
		NewAccountInGarden("slot");
		Tap("pot1/buyFlowerPos3", "BuyFlowerPos");
		Assert.Equal("50", Label("BuyFlowerPanel(Clone)/priceObj"));
		Tap("BuyFlowerPanel(Clone)", "BuyFlowerPosition");
		Assert.True(RunUntil(() => Find("BuyFlowerPanel(Clone)") == null));
		Assert.Equal("1", msystem.CheckIllustData(3));
		// Slot 3 costs 50 coins and the coin label ends at 0, so a new account starts with 50.
		Assert.Equal("0", Label("main/coinObj"));
		Assert.Equal(Memory.Instance.LoadIllustData, Account.Illust);
		// Buying sets slot 3's illustration entry to "1", leaves the server's Illust equal to the
		// phone's, and puts a flower with HaveID 1 in the slot.
		Assert.Equal(1, Find("pot1/3/flower").GetComponent<flower>().HaveID);
		// The next slot costs 50 coins too: too few offers the shop.
		Tap("pot2/buyFlowerPos3", "BuyFlowerPos");
		Tap("BuyFlowerPanel(Clone)", "BuyFlowerPosition");
		// This is the same priceType 1 that BuyPot gets when it is short of coins.
		Assert.Equal(1, Find("goShopWin(Clone)").GetComponent<movetoscene>().priceType);
	}

	[Fact]
	public void FlowerSlotOutOfSyncResyncs()
	{
		NewAccountInGarden("slot517");
		// The server's illustration string is changed so it no longer matches the phone's before
		// the buy.
		Account.Illust = "IllUST#DATA_1_1_0_0_0_0_0_0_0_0_0_0_0_0_0_0";
		Tap("pot1/buyFlowerPos3", "BuyFlowerPos");
		Tap("BuyFlowerPanel(Clone)", "BuyFlowerPosition");
		Assert.True(RunUntil(() => Find("alertWinFlower(Clone)") != null));
		Assert.Equal(msystem.TextLoad(339), Text("alertWinFlower(Clone)/msg"));
		Assert.Equal(Account.Illust, Memory.Instance.LoadIllustData);
	}

	[Fact]
	public void FlowerSlotWithCoinsSpentElsewhereResyncs()
	{
		NewAccountInGarden("slot511");
		// Coins are zeroed on the server only, so the phone tries the buy and ends with 0 coins
		// and slot 3 still unbought.
		Account.Money = 0;
		Tap("pot1/buyFlowerPos3", "BuyFlowerPos");
		Tap("BuyFlowerPanel(Clone)", "BuyFlowerPosition");
		Assert.True(RunUntil(() => User[1] == 0));
		Assert.Equal(msystem.TextLoad(339), LastAlert());
		Assert.Equal("0", msystem.CheckIllustData(3));
	}

	[Fact]
	public void PotBoughtElsewhereResyncs()
	{
		NewAccountInGarden("pot518");
		// Pot 4 is marked bought on the server first. Buying it again brings the phone's level to
		// 1 and leaves stars at the full 20, so nothing is charged.
		Account.PotLevel[4] = 1;
		Tap("potbuypanel4(Clone)", "PotTouched");
		Tap("potbuyWin(Clone)", "PotBuyBtn");
		Assert.True(RunUntil(() => User[6] == 1));
		Assert.Equal(msystem.TextLoad(339), LastAlert());
		Assert.Equal(20, User[2]);
	}

	[Fact]
	public void BuyPot()
	{
		NewAccountInGarden("potbuy");
		// Pot 3 costs 500 coins: too few offers the shop. Pot 4 costs 20 stars.
		Tap("potbuypanel3(Clone)", "PotTouched");
		Tap("potbuyWin(Clone)", "PotBuyBtn");
		Assert.Equal(1, Find("goShopWin(Clone)").GetComponent<movetoscene>().priceType);
		Tap("potbuyWin(Clone)", "closeWin");
		Tap("potbuypanel4(Clone)", "PotTouched");
		Assert.Equal("20", Label("potbuyWin(Clone)/priceObj"));
		// Pot 4's price of 20 stars is the whole starting amount, so stars end at 0.
		Tap("potbuyWin(Clone)", "PotBuyBtn");
		Assert.True(RunUntil(() => User[6] == 1));
		Assert.Equal(1, Account.PotLevel[4]);
		Assert.Equal(0, User[2]);
		Assert.Null(Find("potbuypanel4(Clone)"));
		// Once pot 4 is bought its purchase panel is removed and the pot sits at (470, 240, 42).
		Assert.Equal(new Vector3(470, 240, 42), Find("pot4").transform.position);
	}

	[Fact]
	public void UpgradePot()
	{
		NewAccountInGarden("potup");
		// Pot 1's ripe flowers are harvested first (the pot button collects them while any is ripe).
		Tap("pot1/1/flower", "TouchFlower");
		Tap("pot1/2/flower", "TouchFlower");
		// Waits until the pot reports no ripe flower, so the next tap opens the upgrade panel
		// instead of collecting.
		Assert.True(RunUntil(() => !Find("pot1").GetComponent<potUpgradebtn>().GetFlower));
		Account.Money += 100;
		// 100 coins are added on both the server and the phone, so the two stay equal and the
		// 100-coin upgrade is affordable.
		Find("main").GetComponent<ingame>().ChangeUserData(100, true, 1, false);
		int coins = User[1];
		// Level 1 -> 2: no illustration needed, 100 coins.
		Tap("pot1", "upgrade");
		Assert.Equal("100", Label("upgradePanel(Clone)/priceObj"));
		Assert.Equal(msystem.TextLoad(224), Text("upgradePanel(Clone)/pricecondiObj"));
		Assert.Equal("Book_icon_lock", Find("upgradePanel(Clone)/mList/icon4").GetComponent<tk2dBaseSprite>().CurrentSpriteName);
		Tap("upgradePanel(Clone)", "PotUpgradeBtn");
		Assert.True(RunUntil(() => User[3] == 2));
		Assert.Equal(2, Account.PotLevel[1]);
		Assert.Equal(coins - 100, User[1]);
		// Level 2 -> 3 needs 1 illustration; without it only the star price (10) is offered.
		Tap("pot1", "upgrade");
		Assert.Equal("10", Label("upgradePanel(Clone)/nowpriceObj"));
		Assert.Equal(msystem.TextLoad(344).Replace("/c", "1"), Text("upgradePanel(Clone)/pricecondiObj"));
		// Confirming and then buying pays in stars, so coins stay at coins - 100 while stars drop
		// from 20 to 10.
		Tap("upgradePanel(Clone)", "PotUpgradeNowConfirm");
		Tap("upgradePanel(Clone)", "PotUpgradeNowBtn");
		Assert.True(RunUntil(() => User[3] == 3));
		Assert.Equal(3, Account.PotLevel[1]);
		Assert.Equal(10, User[2]);
		Assert.Equal(coins - 100, User[1]);
		Assert.Equal(Account.Money, User[1]);
	}

	[Fact]
	public void PotAtMaxLevel()
	{
		NewAccountInGarden("potmax");
		Tap("pot1/1/flower", "TouchFlower");
		Tap("pot1/2/flower", "TouchFlower");
		// Sets pot 1 straight to potLvMax, so the upgrade tap shows message 90 instead of a price.
		msystem.PotLevelUp(1, Memory.Instance.potLvMax);
		Tap("pot1", "upgrade");
		Assert.Equal(msystem.TextLoad(90), Text("upgradePanel(Clone)/msg_obj"));
	}

	[Fact]
	public void InstallItems()
	{
		NewAccountInGarden("items");
		// Sprinkler: ready at start; every flower's end time moves and its cool-time starts.
		Tap("pot1/1/flower", "TouchFlower");
		// After the touch, pot 1 slot 1's stored end time (element 2) lies in the future.
		Assert.True(RunUntil(() => DateTime.Parse(msystem.LoadFlowerTime("1")[2]) > DateTime.Now));
		int end = Account.Pods[1].EndTime;
		DateTime ends = DateTime.Parse(msystem.LoadFlowerTime("1")[2]);
		Tap("RainBtn", "RainBtnTouch");
		// The sprinkler takes 600 seconds off the server end time, floored at 0, so 900 becomes
		// 300 and 400 becomes 0; the phone's end time moves by the same amount, give or take 2
		// seconds.
		Assert.True(RunUntil(() => Account.Pods[1].EndTime == Math.Max(0, end - 600)));
		Assert.InRange((ends - DateTime.Parse(msystem.LoadFlowerTime("1")[2])).TotalSeconds, end - Account.Pods[1].EndTime - 2, end - Account.Pods[1].EndTime + 2);
		Assert.True(DateTime.Parse(msystem.LoadCoolTime(1)[2]) > DateTime.Now.AddMinutes(59));
		// Heart lamp: buy it (10 stars; ready at once), take its heart, finish its cool-time now (2 stars), take one more, upgrade it (5 stars).
		Tap("HeartLight", "HeartLightTouch");
		Tap("ini_buyPanel(Clone)", "BuyInstallItem");
		Assert.Equal(msystem.TextLoad(78), LastAlert());
		// Element 3 of the heart lamp's cool-time row is its item id: 11 after buying and 12 after
		// the upgrade, matching the server's CoolTimes[2].ItemId.
		Assert.Equal("11", msystem.LoadCoolTime(2)[3]);
		Tap("HeartLight", "HeartLightTouch");
		Assert.True(RunUntil(() => User[8] == 1));
		Tap("HeartLight", "HeartLightTouch");
		Tap("ini_infoPanel(Clone)", "UseReduce");
		Tap("HeartLight", "HeartLightTouch");
		Assert.True(RunUntil(() => User[8] == 2));
		Assert.Equal(2, Account.Heart);
		Tap("HeartLight", "HeartLightTouch");
		Tap("ini_infoPanel(Clone)", "UseUpgrade");
		Assert.True(RunUntil(() => msystem.LoadCoolTime(2)[3] == "12"));
		Assert.Equal(12, Account.CoolTimes[2].ItemId);
		// Stars: 20 to start, minus 10 to buy, 2 to finish the cool-time and 5 to upgrade, leaves
		// 3 on both the phone and the server.
		Assert.Equal(20 - 10 - 2 - 5, User[2]);
		Assert.Equal(User[2], Account.Star);
		// No sprinkler row stored: one is set up and its cool-time starts.
		Memory.Instance.LoadCoolTime[1] = null;
		Find("RainBtn").GetComponent<main_rainSystem>().SetRain();
		Assert.Equal("1", msystem.LoadCoolTime(1)[3]);
	}

	[Fact]
	public void RainGift()
	{
		NewAccountInGarden("rain");
		Tap("pot1/1/flower", "TouchFlower");
		Assert.True(RunUntil(() => Account.Pods[1].EndTime > 0));
		int end = Account.Pods[1].EndTime;
		Tap("congratulation", "AcceptRain");
		// The rain gift takes rainReduceTime minutes, times 60 to make seconds, off the end time,
		// floored at 0.
		Assert.True(RunUntil(() => Account.Pods[1].EndTime == Math.Max(0, end - Memory.Instance.rainReduceTime * 60)));
		Assert.NotNull(Find("rainFx(Clone)"));
		// Offline: a few retries, then the alert, and no overlay left on screen.
		Memory.Instance.serverUrl = "http://127.0.0.1:1/";
		Tap("congratulation", "AcceptRain");
		// The wait also needs the connecting overlay gone, so that the retries are over.
		Assert.True(RunUntil(() => Find("alertWinFlower(Clone)") != null && Find("connectSeverOBJ(Clone)") == null));
		Assert.Equal(msystem.TextLoad(38), LastAlert());
	}

	[Fact]
	public void HeartLampAtMaxHearts()
	{
		NewAccountInGarden("heartmax");
		Tap("HeartLight", "HeartLightTouch");
		Tap("ini_buyPanel(Clone)", "BuyInstallItem");
		// Hearts are raised to heartGetMax, so the next touch is refused with message 340, which
		// shows that max.
		Find("main").GetComponent<ingame>().ChangeUserData(Memory.Instance.heartGetMax, true, 8, false);
		Tap("HeartLight", "HeartLightTouch");
		Assert.Equal(msystem.TextLoad(340).Replace("/c", Memory.Instance.heartGetMax.ToString()), LastAlert());
	}

	[Fact]
	public void CatchLadybug()
	{
		NewAccountInGarden("bug");
		// Its timer tries now and then; one try in five lands (bug_ladybug.cs:21); a landed ladybug can be caught.
		Assert.True(RunUntil(() => Find("ladybug").GetComponent<PlayMakerFSM>().Fsm.Events.Contains("next"), 30000));
		Engine.Frame();
		Tap("ladybug", "touchSpider");
		// Catching it adds 5 to the starting 50 coins, on both the phone and the server.
		Assert.True(RunUntil(() => User[1] == 55));
		Assert.Equal(55, Account.Money);
		Assert.Equal("55", Label("main/coinObj"));
	}

	[Fact]
	public void StarLottery()
	{
		NewAccountInGarden("lottery");
		Tap("main_btn", "touchShop");
		Tap("shopPanel(Clone)", "OpenGetMandrake");
		// Unowned type-0 mandrakes: the total (element 1) minus the owned ones (element 0).
		int unowned = msystem.GetTypeMandrakeCount(0)[1] - msystem.GetTypeMandrakeCount(0)[0];
		Assert.Equal(msystem.TextLoad(368).Replace("/c", unowned.ToString()), Text("getMandrakePanel(Clone)/nohave_cnt"));
		Tap("getMandrakePanel(Clone)", "bbopki_start");
		// One draw costs 10 of the 20 starting stars, adds the newest entry of the server's normal
		// book to the phone's book and lowers the unowned count by 1.
		Assert.True(RunUntil(() => User[2] == 10));
		Assert.Equal(10, Account.Star);
		Assert.Equal(1, msystem.LoadBookData(0, Account.BookNormal.List.Last().Id));
		Assert.Equal(msystem.TextLoad(368).Replace("/c", (unowned - 1).ToString()), Text("getMandrakePanel(Clone)/nohave_cnt"));
		Assert.True(RunUntil(() => Find("congratuFx(Clone)") != null));
		// The congratulation effect is closed by a touch followed by CloseWin.
		Tap("congratuFx(Clone)", "NowTouched");
		Tap("congratuFx(Clone)", "CloseWin");
		Assert.Null(Find("congratuFx(Clone)"));
	}

	[Fact]
	public void MoveBetweenAreas()
	{
		NewAccountInGarden("areas");
		// Each move taps a menu button, then checks the target scene name, the camera's x and,
		// when given, that the area's panel exists.
		Action<string, string, float, string> move = (touch, scene, x, panel) => {
			Tap("main_btn", touch);
			Assert.Equal(scene, Memory.Instance.toScene);
			Assert.Equal(x, Find("Camera").transform.position.x);
			if (panel != null) Assert.NotNull(Find(panel));
		};
		move("touchHouse", "house", 800, "house(Clone)");
		Assert.Equal("This is the house.", Last("tutoWin(Clone)").transform.FindChild("tuto_talk").gameObject.GetComponent<UISysFontLabel>().Text);
		move("touchFriends", "friends", 1600, "friends(Clone)");
		Assert.Equal("This is your friends list.", Last("tutoWin(Clone)").transform.FindChild("tuto_talk").gameObject.GetComponent<UISysFontLabel>().Text);
		move("touchShop", "shop", 2400, "shopPanel(Clone)");
		move("touchOption", "option", 3200, "optionWindow(Clone)");
		// Moving to options removes the shop panel, and moving on to the wild field removes the
		// options window.
		Assert.Null(Find("shopPanel(Clone)"));
		move("touchWildMandrake", "wildmand", -800, null);
		Assert.Null(Find("optionWindow(Clone)"));
		Assert.Equal("This is the wild field.", Last("tutoWin(Clone)").transform.FindChild("tuto_talk").gameObject.GetComponent<UISysFontLabel>().Text);
		move("touchMain", "main", 0, null);
		// Back at main, with the camera at x 0, the mail panel and the story list open from their
		// buttons.
		Tap("main_btn", "ShowMailPanel");
		Assert.NotNull(Find("mailPanel(Clone)"));
		Tap("storyPanel/storyBtn", "ShowList");
		Assert.NotNull(Find("StoryList(Clone)"));
	}
}
