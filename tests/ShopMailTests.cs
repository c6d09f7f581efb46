/*
 * Drives the shop, store purchases, month seed pass, ad wall, mail, achievements, help and review
 * windows as a player would. It checks the labels, msystem's local values and the server Account
 * against each other. OpenShop waits for the shop FSM's view event before any tab is tapped, and
 * Buy taps a slot and confirms it. Purchase tests therefore only set up currencies or server
 * records, then call these two. Tests that rewrite the setting table through UpdateDB reload the
 * unchanged bundle in finally, so later tests see the normal settings.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The shop, store purchases, the month-seed pass, the ad wall, mail, achievements, help and the review reward (issue 10), driven as the player taps them.</summary>
public class ShopMailTests : GameTest
{
	const string Shop = "shopPanel(Clone)";
	/// <summary>
	/// Items is a path prefix; slot names such as item0 are appended to it.
	/// </summary>
	const string Items = "shopPanel(Clone)/panel/itemList/grid/";
	/// <summary>
	/// Multi-line shop and help texts are joined with the platform newline, so expected strings are
	/// built with it too.
	/// </summary>
	static readonly string NL = Environment.NewLine;

	/// <summary>
	/// Same pattern as the garden tests, under its own nickname.
	/// </summary>
	Account Garden(Action<Account> setup) { return NewAccountInGarden("shopper", setup); }

	/// <summary>The shop opened from the menu on a tab; waits for the catalogue.</summary>
	static void OpenShop(string tab)
	{
		Tap("main_btn", "touchShop");
		// Waiting for the view event keeps tab taps and slot reads from running before the
		// catalogue is in.
		Assert.True(RunUntil(() => Find(Shop) != null && Find(Shop).GetComponent<PlayMakerFSM>().Fsm.Events.Contains("view")));
		// Passing null stays on the tab touchShop opens.
		if (tab != null) Tap(Shop, tab);
	}

	static string Alert() { return Engine.Roots.Last(g => g.name == "alertWinFlower(Clone)").transform.FindChild("msg").GetComponent<UISysFontLabel>().Text; }
	static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }
	/// <summary>
	/// In LoadUserData, index 2 holds stars; other tests read index 1 for coins and index 8 for
	/// hearts.
	/// </summary>
	static int Star() { return msystem.LoadUserData()[2]; }

	/// <summary>Buys shop slot n of the open tab: the item's button, then yes in the confirm window.</summary>
	static void Buy(int n)
	{
		Tap(Items + "item" + n, "BuyItem");
		Tap("confirmWin(Clone)", "PressConfirm");
		// Twenty frames give the purchase request time to finish before the caller asserts.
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
		// One can costs 300 coins, more than the 50 a new account has, which
		// TooFewCoinsShowsTextSevenAndBuysNothing relies on.
		Assert.Equal("300", Label(Items + "item0/price"));
		Assert.Equal("UI_coin_so", Sprite(Items + "item0/price_icon"));
		Assert.False(Find(Items + "item2").active);
		Assert.Equal("hearts 3", Text(Shop + "/heartPointObj"));
		Assert.Equal("Watering cans 0", Text(Shop + "/watercountObj"));
		Tap(Shop, "ViewCate0");
		Assert.Equal("item_bank_04", Sprite(Items + "item0/icon"));
		Assert.Equal("1100", Label(Items + "item0/price"));
		// Tab 0 is priced in cash, not coins, and its item1 shows a 10% discount.
		Assert.Equal("UI_cash_so", Sprite(Items + "item0/price_icon"));
		Assert.Equal("10%", Text(Items + "item1/discount"));
		Assert.Equal("UI_btn_normal_03", Sprite(Shop + "/CateMenu/Grid/tab0/Background"));
		Tap(Shop, "CloseWindow");
		Assert.Null(Find(Shop));
		// Reopening after closing must build one panel, not stack a second.
		OpenShop(null);
		Assert.Single(Engine.Roots, g => g.name == Shop);
	}

	[Fact]
	public void TooFewCoinsOfferOpensTheCoinTab()
	{
		// The garden tests' Growing setup, inlined, with 10 coins so the seed cannot be bought.
		Garden(x => { x.Pods[1].Mandrake = 2; x.Pods[1].EndTime = x.Pods[1].EndTimeOrigin = 3600; x.Pods[1].Start = DateTime.Now; x.Money = 10; });
		Tap("pot1/1/flower", "TouchFlower");
		Tap("flowerInfoWin(Clone)", "seedInvenShow");
		Tap("seedList(Clone)/ListPanel/slot1", "UseSeedItem");
		// moveShop from the too-few-coins window opens the shop on tab 2, the coin packs.
		Tap("goShopWin(Clone)", "moveShop");
		Assert.True(RunUntil(() => Find(Shop) != null && Find(Shop).GetComponent<PlayMakerFSM>().Fsm.Events.Contains("view")));
		Assert.Equal("A pile of coins." + NL + "(1000 coins)", Text(Items + "item0/item"));
		Assert.Equal("UI_btn_normal_03", Sprite(Shop + "/CateMenu/Grid/tab2/Background"));
	}

	[Fact]
	public void BuyHeartsWithStars()
	{
		Account a = Garden(x => { });
		OpenShop("ViewCate1");
		// No to the buy question: the window goes, nothing is bought.
		Tap(Items + "item0", "BuyItem");
		// CloseTouchNGUI is the no answer; Buy then repeats the tap and answers yes.
		Tap("confirmWin(Clone)", "CloseTouchNGUI");
		Assert.Null(Find("confirmWin(Clone)"));
		Buy(0);
		Assert.Equal("Purchase complete.", Alert());
		// The default 20 stars fall to 15, and hearts rise from 0 to 5 on the client, the server
		// and the shop label.
		Assert.Equal(15, Star());
		Assert.Equal(5, msystem.LoadUserData()[8]);
		Assert.Equal("15", Label("main/eruObj"));
		Assert.Equal(15, a.Star);
		Assert.Equal(5, a.Heart);
		Assert.Equal("hearts 5", Text(Shop + "/heartPointObj"));
	}

	[Fact]
	public void ClosedTabShowsText319()
	{
		Garden(x => { });
		// The setting row shop_heart_open is rewritten from 1 to 0 in the bundle text, which
		// closes the heart tab.
		OwlDataAssetComponent.OwlDataAssetManager.Instance.UpdateDB(Bundle((table, text) => text.Replace("shop_heart_open\t1", "shop_heart_open\t0")), "setting");
		try
		{
			OpenShop(null);
			Tap(Shop, "ViewCate1");
			Assert.Equal(msystem.TextLoad(319), Alert());
		}
		finally { OwlDataAssetComponent.OwlDataAssetManager.Instance.UpdateDB(Bundle((table, text) => text), "setting"); }
	}

	[Fact]
	public void TooFewCoinsShowsTextSevenAndBuysNothing()
	{
		Account a = Garden(x => { });
		OpenShop(null);
		// The shop stays on tab 5, where one can costs 300 coins, more than the default 50.
		Buy(0);
		Assert.Equal("You do not have enough coins.", Alert());
		Assert.Equal(50, a.Money);
		Assert.Equal(0, msystem.GetShopItemCount(140));
	}

	[Fact]
	public void RefusedPurchaseResyncsFromServer()
	{
		Account a = Garden(x => { });
		// Star is lowered on the server only, after the client has loaded 20. The server then
		// refuses a heart purchase the client thinks it can afford.
		a.Star = 2;
		OpenShop("ViewCate1");
		Buy(0);
		// The refusal raises two alerts. Alert() reads only the newest, so the earlier failure
		// message is searched among all of them.
		Assert.Contains("The purchase failed. Your data was synced.", Engine.Roots.Where(g => g.name == "alertWinFlower(Clone)").Select(g => g.transform.FindChild("msg").GetComponent<UISysFontLabel>().Text));
		Assert.Equal("Your data was synced. Please try again.", Alert());
		// The resync replaces the client's 20 stars with the server's 2.
		Assert.Equal(2, Star());
		Assert.Equal("2", Label("main/eruObj"));
		Assert.Equal(0, a.Heart);
	}

	[Fact]
	public void StorePurchaseIsCancelledUnlessPaid()
	{
		Account a = Garden(x => { });
		OpenShop("ViewCate0");
		Buy(0);
		// The store purchase goes to the Android plugin with product star_10 and the shop panel's
		// handler names. Without TestPurchasePaid, the cancel handler answers.
		Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith(".Purchase(star_10,shopPanel(Clone),PurchasingEventHandler,PurchasingCancelHandler,DummyBtn)"));
		Assert.Equal("The purchase was cancelled.", Alert());
		// Stars stay at the default 20.
		Assert.Equal(20, Star());
		Assert.Equal(20, a.Star);
	}

	[Fact]
	public void PaidStorePurchaseGrantsStars()
	{
		Account a = Garden(x => { });
		OpenShop("ViewCate0");
		// The server first gets a paid record for star_10 worth 1100, the price tab 0 shows, and
		// the plugin is told to report success.
		Server.RecordPaidPurchase(a.Uuid, "star_10", 1100);
		AndroidJavaObject.TestPurchasePaid = true;
		Buy(0);
		Assert.Equal("Purchase complete.", Alert());
		// Ten stars are added (20 to 30), and the paid record is marked used.
		Assert.Equal(30, Star());
		Assert.Equal(30, a.Star);
		Assert.True(a.Paid[0].Used);
		// The plugin also receives a log event named after the purchase.
		Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith(".Flurry_WriteLogEvent(IAP_10_star_ANDROID)"));
	}

	[Fact]
	public void MonthSeedPassRunsWithTimeLeft()
	{
		Account a = Garden(x => { });
		OpenShop("ViewCate3");
		// Slot 1 of list_panel_2 is the seed pack, priced 10 stars.
		const string Slot = Shop + "/list_panel_2/itemList/grid/1";
		Assert.Equal("Star Seed Pack", Text(Slot + "/item_name"));
		Assert.Equal("10", Label(Slot + "/price"));
		Tap(Slot, "BuyItem");
		const string Detail = "seedDetailPanel(Clone)";
		Assert.Equal("Lasts 1 days.", Text(Detail + "/timeshow"));
		Assert.Equal("Buy Star Seed Pack?", Text(Detail + "/confirmMsg"));
		Assert.False(Find(Detail + "/mlist_normal/m1").active);
		Tap(Detail, "AcceptSeedItem");
		// AcceptSeedItem only opens the inner confirm window; ConfirmItem makes the purchase.
		Assert.True(Find(Detail + "/confirmWin").active);
		Tap(Detail, "ConfirmItem");
		Engine.Frames(10);
		Assert.Equal("The seed is now in use.", Alert());
		// 20 stars less 10 leaves 10, and cool time slot 3 now holds item 1.
		Assert.Equal(10, Star());
		Assert.Equal(10, a.Star);
		Assert.Equal(1, a.CoolTimes[3].ItemId);
		Assert.Null(Find(Detail));
		// The slot's accept marker is shown, and reopening the slot shows the remaining time.
		Assert.True(Find(Slot + "/accept").active);
		Tap(Slot, "BuyItem");
		// The pack lasts one day, so moments after buying, the time left starts with 23:59.
		Assert.StartsWith("In use. Time left: 23:59:", Text(Detail + "/timeshow"));
	}

	[Fact]
	public void MonthSeedTabHidesGetMandrakeAtPriceZeroAndCountsHoursOfDays()
	{
		// Cool time 3 already holds item 1 for 3 × 86400 = 259200 seconds, three days.
		Garden(x => x.CoolTimes[3] = new CoolTime { Id = 3, ItemId = 1, Start = DateTime.Now, EndTime = 3 * 86400 });
		// Setting bbopki_mandrake to 0 hides grid slot 0 while slot 1 stays.
		OwlDataAssetComponent.OwlDataAssetManager.Instance.UpdateDB(Bundle((table, text) => text.Replace("bbopki_mandrake\t10", "bbopki_mandrake\t0")), "setting");
		try
		{
			OpenShop("ViewCate3");
			const string Grid = Shop + "/list_panel_2/itemList/grid/";
			Assert.False(Find(Grid + "0").active);
			Assert.True(Find(Grid + "1").active);
			Tap(Grid + "1", "BuyItem");
			// Time left is counted in hours past 24, so three days minus a moment reads 71:59.
			Assert.StartsWith("In use. Time left: 71:59:", Text("seedDetailPanel(Clone)/timeshow"));
		}
		finally { OwlDataAssetComponent.OwlDataAssetManager.Instance.UpdateDB(Bundle((table, text) => text), "setting"); }
	}

	[Fact]
	public void AdWallOpensAndItsRewardMessageShows()
	{
		Garden(x => { });
		OpenShop(null);
		Tap(Shop, "OpenAdPopcorn");
		// The wall is opened through the plugin, seen as the last recorded call.
		Assert.EndsWith(".OpenWall()", AndroidJavaObject.Calls.Last());
		// The activity's answers by name to the shop panel (result_AdPopcorn).
		int before = Alerts();
		Tap(Shop, "SendAdPopcornClose");
		Assert.Equal(before, Alerts());
		Tap(Shop, "SendAdPopcornSucc");
		Assert.Equal("Your reward will arrive soon.", Alert());
	}

	[Fact]
	public void MailListTakesAttachmentsAndUpdatesBadge()
	{
		Account a = Garden(x => {
			// Two mails go on the server: the watering can one first, then the coin gift. The gift
			// is backdated five minutes through Mails[1].
			Server.AddMail(x.Uuid, 2, 140, 2, "Cans", "Two watering cans.");
			Server.AddMail(x.Uuid, 1, 1, 100, "Gift", "Coins for you.");
			x.Mails[1].Sent = DateTime.Now.AddMinutes(-5);
		});
		Tap("main_btn", "ShowMailPanel");
		const string Rows = "mailPanel(Clone)/listObj/";
		Assert.True(RunUntil(() => Find("mailPanel(Clone)").GetComponent<PlayMakerFSM>().Fsm.Events.Contains("start")));
		// The gift mail shows in row 0, and its age reads 5 min ago.
		Assert.Equal("Gift", Text(Rows + "mail0/true/title"));
		Assert.Equal("5 min ago", Text(Rows + "mail0/true/time"));
		Assert.Equal("UI_coin_so", Sprite(Rows + "mail0/true/icon"));
		Assert.Equal("100", Label(Rows + "mail0/true/count"));
		Assert.Equal("2 mails, 2 not received yet.", Text("mailPanel(Clone)/msg2"));
		// Taking it adds 100 coins to the default 50 on both the client's data index 1 and the
		// server, and it hides the row's button.
		Tap(Rows + "mail0", "GetMailBtn");
		Assert.Equal("You got 100 coins.", Text("GetMailAlert(Clone)/background_0/name"));
		Assert.Equal(150, msystem.LoadUserData()[1]);
		Assert.Equal(150, a.Money);
		Assert.False(Find(Rows + "mail0/true/Button").active);
		Tap(Rows + "mail1", "GetMailBtn");
		Assert.Equal(2, msystem.GetShopItemCount(140));
		Assert.Equal(2, a.Items.Get(140));
		// Row mail2 has no mail behind it, so the tap only alerts.
		Tap(Rows + "mail2", "GetMailBtn");
		Assert.Equal("There is no mail here.", Alert());
		Tap("mailPanel(Clone)", "CloseWin");
		Assert.Null(Find("mailPanel(Clone)"));
		// Sixty frames let the reward popup close by itself. With every attachment taken, the main
		// screen's mail badge is hidden.
		Engine.Frames(60);
		Assert.Null(Find("GetMailAlert(Clone)"));
		Assert.False(Find("main/MailCount1").active);
	}

	[Fact]
	public void AchievementRewardIsClaimedOnce()
	{
		// Tutorial entry 101 at 10 is the progress that fills achieve3 to 10 / 10.
		Account a = Garden(x => x.Tutorial.Set(101, 10));
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowAchieve");
		const string Row = "achieve_Panel(Clone)/listObj/achieve3";
		Assert.True(RunUntil(() => Find("achieve_Panel(Clone)").GetComponent<PlayMakerFSM>().Fsm.Events.Contains("start")));
		Assert.Equal("Bug Catcher", Text(Row + "/title"));
		Assert.Equal("Catch 10 bugs." + NL + "10 / 10", Text(Row + "/text"));
		Assert.Equal("UI_heart_so", Sprite(Row + "/rewardicon"));
		// achieve0 shows no claim button.
		Assert.False(Find("achieve_Panel(Clone)/listObj/achieve0/Button").active);
		Tap(Row, "GetReward");
		Engine.Frames(10);
		Assert.Equal("You got 1 hearts.", Text("GetMailAlert(Clone)/background_0/name"));
		// The one-heart reward lands on the client's data index 8 and on the server.
		Assert.Equal(1, msystem.LoadUserData()[8]);
		Assert.Equal(1, a.Heart);
		Assert.Equal("Received", Text(Row + "/rewardcount"));
		// State 2 and the Received text mark the row as claimed, and the server stores tutorial
		// entry 204 as 1.
		Assert.Equal(2, Find(Row).GetComponent<achieve_list>().state);
		Assert.Equal(1, a.Tutorial.Get(204));
	}

	[Fact]
	public void HelpPagesAndCredits()
	{
		Garden(x => { });
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowHelp");
		const string Help = "help_Panel(Clone)";
		Assert.Equal("Growing mandrakes", Text(Help + "/listObj/help0/text"));
		// help3 is inactive while help0 shows its title.
		Assert.False(Find(Help + "/listObj/help3").active);
		Assert.Equal("Artist 1" + NL + "Artist 2" + NL, Label(Help + "/creatorText"));
		// Tapping a row fills the detail title and text from that help entry.
		Tap(Help + "/listObj/help1", "ShowHelp");
		Assert.Equal("Watering cans", Text(Help + "/detailTitle"));
		Assert.Equal("A watering can makes a flower grow faster." + NL + "Friends can send you more.", Text(Help + "/detailText"));
		Tap(Help, "CloseWin");
		Assert.Null(Find(Help));
	}

	/// <summary>The house opened by a player with 10 mandrakes (5 normal, 5 rare): the review offer shows.</summary>
	Account HouseWithReviewOffer()
	{
		// One normal and one rare copy of mandrakes 1 to 5 make ten in the books, which is when
		// the house offers the review.
		Account a = Garden(x => { for (int m = 1; m <= 5; m++) { x.BookNormal.Set(m, 1); x.BookRare.Set(m, 1); } });
		Tap("main_btn", "touchHouse");
		Assert.True(RunUntil(() => Find("ShowReviewWin(Clone)") != null));
		Engine.Frames(2);
		return a;
	}

	[Fact]
	public void ReviewGivesStarsAndOpensTheStore()
	{
		Account a = HouseWithReviewOffer();
		Tap("ShowReviewWin(Clone)", "AgreedReview");
		// Agreeing adds 5 stars (20 to 25), opens the review page and sets tutorial flag 150.
		Assert.Equal(25, Star());
		Assert.Equal(25, a.Star);
		Assert.Equal("http://127.0.0.1/review", Application.OpenedURLs.Last());
		Assert.True(msystem.CheckTutoData(150));
		Assert.Null(Find("ShowReviewWin(Clone)"));
	}

	[Fact]
	public void ReviewDeclinedAsksAgainNextSession()
	{
		HouseWithReviewOffer();
		Tap("ShowReviewWin(Clone)", "CloseWin");
		Assert.Null(Find("ShowReviewWin(Clone)"));
		// Declining sets notThisTime_Review and leaves stars at 20.
		Assert.True(Memory.Instance.notThisTime_Review);
		Assert.Equal(20, Star());
	}
}
