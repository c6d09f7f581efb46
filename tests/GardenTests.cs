/*
 * Drives the garden scene through the player harness and checks the on-screen labels and sprites
 * against the server-side Account that the taps change. Each test builds a fresh account through
 * Garden, optionally reshaping its pods, items or currencies first. It then taps named FSM events
 * on cloned windows and reads back labels, sprites and alerts. Growing is the shared setup for a
 * pod that is not yet ripe. With no setup, pot 1 slot 1 starts ripe, so tapping it harvests
 * instead of opening the info window.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The garden (main scene): open it, daily reward, growing flowers, watering, stars, seeds, harvest.</summary>
public class GardenTests : GameTest
{
	/// <summary>
	/// Every account here uses the same nickname. The setup delegate goes to NewAccountInGarden, so
	/// values such as Money or Pods are already in place when the garden shows them. The returned
	/// Account lets a test assert on what the server recorded.
	/// </summary>
	Account Garden(Action<Account> setup) { return NewAccountInGarden("gardener", setup); }

	/// <summary>Pod 1 planted with mandrake 2 an hour from ready.</summary>
	static void Growing(Account a)
	{
		a.Pods[1].Mandrake = 2;
		// EndTime and EndTimeOrigin are both 3600 seconds, so the pot label reads 60 minutes and
		// the info window counts down from 00:59. Watering and stars are measured against this
		// value.
		a.Pods[1].EndTime = a.Pods[1].EndTimeOrigin = 3600;
		a.Pods[1].Start = DateTime.Now;
	}

	/// <summary>The newest alert's message.</summary>
	static string Alert() { return Engine.Roots.Last(g => g.name == "alertWinFlower(Clone)").transform.FindChild("msg").GetComponent<UISysFontLabel>().Text; }
	/// <summary>
	/// Pot flowers are tk2d sprites, unlike the UISprite icons in the shop tests. Names such as
	/// flower_0_0 while growing and flower_0_4 after stars finish the flower are what the tests
	/// compare.
	/// </summary>
	static string Sprite(string name) { return Find(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }

	[Fact]
	public void OpenGardenShowsCurrencyMailBadgeAndDailyReward()
	{
		// Money 70 and HeartExp 40 differ from the defaults, so each label can be told apart. The
		// single mail makes the badge read 1.
		Garden(a => { a.Money = 70; a.HeartExp = 40; a.Mails.Add(new Mail { Idx = 1, ItemType = 1, ItemId = 1, ItemCount = 5, Title = "hi" }); });
		Assert.Equal("70", Label("main/coinObj"));
		// 20 is the star count every new account starts with in these tests.
		Assert.Equal("20", Label("main/eruObj"));
		Assert.Equal("40/100", Label("main/heartExpObj"));
		// 40 of 100 heart exp gives 0.4 on the slider, compared to three decimal places.
		Assert.Equal(0.4f, Find("main/heartObj/heart_gage").GetComponent<UISlider>().sliderValue, 3);
		Assert.Equal("1", Label("main/MailCount1/Label"));
		Assert.NotNull(Memory.Instance.mandrake_fx_collection);
		Assert.Equal("Day 1 of your login rewards.", Text("DailyRewardWindow(Clone)/msg"));
		Assert.Equal("item_bank_14", Find("DailyRewardWindow(Clone)/grid/day1/item_icon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void DailyRewardGrantsTodaysCoinsOnce()
	{
		// An empty setup keeps the default 50 coins, so the day 1 reward of 100 brings both the
		// label and the server to 150.
		Account a = Garden(x => { });
		Tap("DailyRewardWindow(Clone)", "GetRewardItem");
		Assert.Equal("Day 1 reward: 100 coins.", Alert());
		Assert.Equal("150", Label("main/coinObj"));
		Assert.Equal(150, a.Money);
		Assert.Null(Find("DailyRewardWindow(Clone)"));
		// Taken today: the next visit shows no window.
		ContinueToGarden();
		// DRewardRecv reads 1 after re-entry, and the window stays closed.
		Assert.Equal(1, Memory.Instance.DRewardRecv);
		Assert.Null(Find("DailyRewardWindow(Clone)"));
	}

	[Fact]
	public void GrowingFlowerShowsTimerAndInfoWindow()
	{
		Garden(Growing);
		Assert.Equal("flower_0_0", Sprite("pot1/1/flower"));
		// 3600 seconds left shows as "60" on the pot's own timer text.
		Assert.Equal("60", Find("pot1/1/flower/time_value").GetComponent<tk2dTextMesh>().text);
		Tap("pot1/1/flower", "TouchFlower");
		Assert.Equal("Sun-1", Text("flowerInfoWin(Clone)/SelectTitleTxt"));
		Assert.StartsWith("00:59:", Text("flowerInfoWin(Clone)/timeTxt"));
		Assert.Equal("0", Label("flowerInfoWin(Clone)/WaterCounTxt"));
	}

	[Fact]
	public void WateringCansShortenGrowth()
	{
		// Three cans of item 140 go into the bag beside the growing flower.
		Account a = Garden(x => { Growing(x); x.Items.Set(140, 3); });
		Tap("pot1/1/flower", "TouchFlower");
		// SetWaterItemFull opens the can chooser, and ShowCount with "1" makes the label price one
		// can at 30 minutes.
		Tap("flowerInfoWin(Clone)", "SetWaterItemFull");
		Tap("flowerInfoWin(Clone)/waterCountWin/slider/countShow", "ShowCount", "1");
		Assert.Equal("Saves 0 h 30 min of growing time.", Text("flowerInfoWin(Clone)/waterCountWin/slider/countShow"));
		Tap("flowerInfoWin(Clone)", "WateringFlowerComplete");
		// The pod now ends at 1800 seconds, down from 3600. The server bag and the client's own
		// shop count of item 140 both end at zero.
		Assert.Equal(1800, a.Pods[1].EndTime);
		Assert.Equal(0, a.Items.Get(140));
		Assert.Equal(0, msystem.GetShopItemCount(140));
		// The pot timer follows: 1800 seconds shows as 30.
		Assert.Equal("30", Find("pot1/1/flower/time_value").GetComponent<tk2dTextMesh>().text);
		Assert.Null(Find("flowerInfoWin(Clone)"));
	}

	[Fact]
	public void WateringWithoutCansOrWithNoneChosenSaysSo()
	{
		// Two cans are in the bag but no count is chosen, so completing the watering asks for a
		// count.
		Garden(x => { Growing(x); x.Items.Set(140, 2); });
		Tap("pot1/1/flower", "TouchFlower");
		Tap("flowerInfoWin(Clone)", "WateringFlowerComplete");
		Assert.Equal("Choose how many watering cans to use.", Alert());
		// SetShopItem changes only the client's count of item 140, after which the same tap
		// reports that there are no cans.
		msystem.SetShopItem(140, false, 2);
		Tap("flowerInfoWin(Clone)", "CloseWin");
		Tap("pot1/1/flower", "TouchFlower");
		Tap("flowerInfoWin(Clone)", "WateringFlowerComplete");
		Assert.Equal("You have no watering cans.", Alert());
	}

	[Fact]
	public void StarsFinishGrowthNow()
	{
		Account a = Garden(Growing);
		Tap("pot1/1/flower", "TouchFlower");
		// SetSeedFlowerData spends stars to finish the flower. EndTime drops below 60 seconds, the
		// sprite jumps to flower_0_4, the completion effect turns on and the window closes.
		Tap("flowerInfoWin(Clone)", "SetSeedFlowerData");
		Assert.True(a.Pods[1].EndTime < 60);
		Assert.Equal("flower_0_4", Sprite("pot1/1/flower"));
		Assert.True(Find("pot1/1/flower").GetComponent<flower>().showCompFx);
		Assert.Null(Find("flowerInfoWin(Clone)"));
	}

	[Fact]
	public void PlantSeedBoughtWithCoins()
	{
		Account a = Garden(Growing);
		Tap("pot1/1/flower", "TouchFlower");
		// Showing the window reads its FSMs; the clone's stay its own.
		Player.Show("flowerInfoWin(Clone)");
		Tap("flowerInfoWin(Clone)", "seedInvenShow");
		// Slot 1's time label reads 20, and buying this seed takes 20 of the default 50 coins,
		// leaving 30.
		Assert.Equal("Seed 1", Text("seedList(Clone)/ListPanel/slot1/itemName"));
		Assert.Equal("20", Label("seedList(Clone)/ListPanel/slot1/time"));
		Tap("seedList(Clone)/ListPanel/slot1", "UseSeedItem");
		Assert.Equal(30, a.Money);
		Assert.Equal("30", Label("main/coinObj"));
		// The planted mandrake is either 45 or 46, so both are accepted. The pod restarts at 1800
		// seconds with sprite flower_2_0.
		Assert.Contains(a.Pods[1].Mandrake, new[] { 45, 46 });
		Assert.Equal(1800, a.Pods[1].EndTime);
		Assert.Equal("flower_2_0", Sprite("pot1/1/flower"));
		Assert.Null(Find("seedList(Clone)"));
		Assert.Null(Find("flowerInfoWin(Clone)"));
	}

	[Fact]
	public void PlantSeedFromTheBag()
	{
		// One of item 2 in the bag makes slot 2 free to use. The item is consumed on both sides,
		// mandrake 46 with Rare 1 is planted and the 50 coins stay.
		Account a = Garden(x => { Growing(x); x.Items.Set(2, 1); });
		Tap("pot1/1/flower", "TouchFlower");
		Tap("flowerInfoWin(Clone)", "seedInvenShow");
		Tap("seedList(Clone)/ListPanel/slot2", "UseSeedItem");
		Assert.Equal(0, a.Items.Get(2));
		Assert.Equal(0, msystem.GetShopItemCount(2));
		Assert.Equal(46, a.Pods[1].Mandrake);
		Assert.Equal(1, a.Pods[1].Rare);
		Assert.Equal(50, a.Money);
	}

	[Fact]
	public void LockedSeedSays27AndTooFewCoinsOffersTheShop()
	{
		// 10 coins is below the 20 the slot 1 seed takes in PlantSeedBoughtWithCoins.
		Account a = Garden(x => { Growing(x); x.Money = 10; });
		Tap("pot1/1/flower", "TouchFlower");
		Tap("flowerInfoWin(Clone)", "seedInvenShow");
		Assert.Equal("Needs the Sun pot at Lv.2.", Text("seedList(Clone)/ListPanel/slot3/discript"));
		Tap("seedList(Clone)/ListPanel/slot3", "UseSeedItem");
		Assert.Equal("This seed is still locked.", Alert());
		Tap("seedList(Clone)/ListPanel/slot1", "UseSeedItem");
		// Too few coins opens goShopWin with movetoscene priceType 1, and the account keeps its 10
		// coins.
		Assert.Equal(1, Find("goShopWin(Clone)").GetComponent<movetoscene>().priceType);
		Assert.Equal(10, a.Money);
	}

	[Fact]
	public void HarvestOneThenCollectAllOfAPot()
	{
		Account a = Garden(x => { });
		// The ripe flower is harvested on the tap. It puts one mandrake 1 in the normal book and
		// adds one coin (50 to 51) and 5 heart exp.
		Tap("pot1/1/flower", "TouchFlower");
		Assert.Equal(1, a.BookNormal.Get(1));
		Assert.Equal("51", Label("main/coinObj"));
		Assert.Equal("5/100", Label("main/heartExpObj"));
		Assert.Equal("New: Plain No.0 Sprout", Text("newMandrake(Clone)/background_0/name"));
		Assert.True(a.Pods[1].EndTime > 0);
		Assert.False(Find("pot1/1/flower").GetComponent<flower>().showCompFx);
		// Collect all of pot 2 (its two open slots): the third catch masters mandrake 1.
		Tap("pot2", "upgrade");
		Assert.Equal(3, a.BookNormal.Get(1));
		// Each catch adds one coin, so 51 plus two is 53.
		Assert.Equal(53, a.Money);
		// The client's book count of 3, divided by 3, gives 1, matching the third catch shown as
		// mastered.
		Assert.Equal(1, Memory.Instance.LoadBookDataNormal.Get(1) / 3);
		Assert.Contains(Engine.Roots, g => g.name == "newMandrake(Clone)" && g.transform.FindChild("background_0/name").GetComponent<UISysFontLabel>().Text == "Mastered: Plain No.0 Sprout");
	}

	[Fact]
	public void HarvestTheServerRefusesKeepsTheRipeFlower()
	{
		Account a = Garden(x => { });
		// Key -1 is set after the garden has loaded, so the server rejects this harvest. The
		// client's stored flower time must then stay as before, and the flower stays ripe.
		a.Pods[1].Key = -1;
		string[] before = msystem.LoadFlowerTime("1");
		Tap("pot1/1/flower", "TouchFlower");
		Assert.Equal(before, msystem.LoadFlowerTime("1"));
		Assert.True(Find("pot1/1/flower").GetComponent<flower>().showCompFx);
		Assert.Equal(0, a.BookNormal.Get(1));
	}

	[Fact]
	public void HarvestFillingTheHeartGaugeGivesAHeart()
	{
		// 98 exp plus the 5 a harvest gives is 103. The gauge wraps at 100, leaving 3 exp and
		// adding 1 heart on the label and the server.
		Account a = Garden(x => x.HeartExp = 98);
		Tap("pot1/1/flower", "TouchFlower");
		Assert.Equal("1", Label("main/heartPtObj"));
		Assert.Equal("3/100", Label("main/heartExpObj"));
		Assert.Equal(1, a.Heart);
		Assert.Equal(3, a.HeartExp);
	}

	[Fact]
	public void TutorialSaveAndDailyRewardOfflineSayNoConnection()
	{
		Garden(x => { });
		Tap("main_btn", "touchHouse");
		// The overlay from opening the house must clear before the server address is pointed
		// somewhere unreachable, so every later request fails.
		Assert.True(RunUntil(() => Find("connectSeverOBJ(Clone)") == null));
		Memory.Instance.serverUrl = "http://127.0.0.1:1/";
		// The lesson's save fails: its overlay goes and the alert shows.
		while (Find("tutoWin(Clone)") != null) Tap("tutoWin(Clone)", "NextTalkPage");
		// Alerts() counts alert roots; the failed lesson save makes the first one.
		Assert.True(RunUntil(() => Alerts() == 1 && Find("connectSeverOBJ(Clone)") == null));
		Assert.Equal(msystem.TextLoad(38), Alert());
		// The reward request keeps failing: a few retries, then the alert.
		Tap("DailyRewardWindow(Clone)", "GetRewardItem");
		// The failed reward request brings the count to 2, and the overlay must be gone again.
		Assert.True(RunUntil(() => Alerts() == 2 && Find("connectSeverOBJ(Clone)") == null));
		Assert.Equal(msystem.TextLoad(38), Alert());
	}
}
