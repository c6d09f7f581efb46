/*
 * Drives the book, story list, story replay and house screens through taps on named objects. Each
 * test first builds a new account on the test server, with its money, owned mandrakes and read
 * story flags, and brings the game to the garden. It then checks labels, text meshes, sprite names
 * and child counts by object path, and checks the server's account through Account to see what a
 * purchase or a resync changed. InGarden must run before any tap, and fields that shape it, such
 * as bookCount, must be set before InGarden is called.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The book, the stories and the mandrake house (issue 11), driven as the player taps them.</summary>
public class BookStoryTests : GameTest
{
	/// <summary>
	/// Kept from InGarden so that Account can look up this test's account on the server again at
	/// any later point.
	/// </summary>
	string uuid;
	/// <summary>
	/// The count written into the normal book for each owned mandrake. The default 1 gives "Found
	/// 1/3" in the detail view, and 3 gives the rare-chance text instead. It must be set before
	/// InGarden, because it is only read inside the account setup.
	/// </summary>
	int bookCount = 1;

	/// <summary>A new account that owns these mandrakes (normal book) and has read these stories ("type:id") on the server, then the continue chain to the garden.</summary>
	void InGarden(int[] owned, params string[] read) { InGarden(50, owned, read); }

	/// <summary>
	/// The money defaults to 50 in the shorter overload, which is why later tests expect 40 after a
	/// 10-coin purchase and 50 after a free replay.
	/// </summary>
	void InGarden(int money, int[] owned, params string[] read)
	{
		uuid = NewAccountInGarden("Reader", a =>
		{
			a.Money = money;
			foreach (int m in owned) a.BookNormal.Set(m, bookCount);
			foreach (string r in read)
			{
				// A read entry such as "1:2" gives story type 1 and flag index 2. The third
				// underscore-separated part of Story[1] becomes "1", and the other parts stay as
				// they were.
				string[] p = r.Split(':');
				string[] flags = a.Story[int.Parse(p[0])].Split('_');
				flags[int.Parse(p[1])] = "1";
				a.Story[int.Parse(p[0])] = string.Join("_", flags);
			}
		}).Uuid;
	}

	/// <summary>
	/// Looked up on every use, so a change made through it, such as setting Money before a tap,
	/// reaches the server before the game asks for it.
	/// </summary>
	GameServer.Account Account { get { return Server.Accounts[uuid]; } }
	/// <summary>
	/// On an object with no tk2dBaseSprite, the stub's GetComponent adds a blank one. Its sprite id
	/// 0 falls outside its empty collection, so this gives null and does not throw.
	/// </summary>
	static string Sprite(string name) { return Find(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }

	/// <summary>
	/// Paths below the mandrake book panel. The icon number counts slots in the listed category.
	/// </summary>
	const string Icons = "book_mandrake_Panel(Clone)/listPanel/";
	const string Room = "house(Clone)/house1/grid/floor1/room1";

	/// <summary>
	/// One mandrake owned out of 92 shows as "1 / 92" in the option window and "(1/92)" on the
	/// panel. The owned mandrake 1 fills icon0, and the next slot is empty.
	/// </summary>
	[Fact]
	public void MandrakeBook_ShowsOwnedAndEmptyIconsByCategory()
	{
		InGarden(new[] { 1 });
		Tap("main_btn", "touchOption");
		Assert.Equal("1 / 92", Label("optionWindow(Clone)/bookmain/secret_Txt"));
		Tap("optionWindow(Clone)", "ShowMandrakeList");
		Assert.Equal("(1/92)", Label("book_mandrake_Panel(Clone)/title"));
		Assert.Equal("mandrake0_0_0", Sprite(Icons + "icon0"));
		Assert.Equal("Book_icon_empty_r", Sprite(Icons + "icon1"));
		// After the category switch, icon0 shows a different empty-icon sprite, so the list is
		// rebuilt per category.
		Tap("book_mandrake_Panel(Clone)", "ViewCate1");
		Assert.Equal("Book_icon_empty", Sprite(Icons + "icon0"));
	}

	/// <summary>
	/// Reading stories 1:1 and 1:2 unlocks one picture out of four. The panel still holds all four
	/// icons, with the locked ones empty.
	/// </summary>
	[Fact]
	public void IllustrationBook_ShowsIllustrationsOfReadStories()
	{
		InGarden(new int[0], "1:1", "1:2");
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowIllustList");
		Assert.Equal("(1/4)", Label("book_illust_Panel(Clone)/title"));
		Assert.Equal("illust_icon_1", Sprite("book_illust_Panel(Clone)/listPanel/icon0"));
		Assert.Equal("Book_icon_empty", Sprite("book_illust_Panel(Clone)/listPanel/icon1"));
		Assert.Equal(4, Find("book_illust_Panel(Clone)/listPanel").transform.childCount);
	}

	[Fact]
	public void StoryBook_ShowsReadStoriesByChapter()
	{
		InGarden(new int[0], "1:1");
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowStoryList");
		Assert.Equal("(1/10)", Label("book_story_Panel(Clone)/title"));
		Assert.Equal("Chapter 1 The First Sprout", Text("book_story_Panel(Clone)/listPanel/story0/eventSlot/titleObj"));
		Assert.Equal("UI_btn_collectstory_00", Find("book_story_Panel(Clone)/listPanel/story0/eventSlot/EventSlot1").GetComponent<UISprite>().spriteName);
		Assert.Equal("Chapter 2", Text("book_story_Panel(Clone)/listPanel/story1/eventSlot/titleObj"));
	}

	/// <summary>
	/// After BtnBack, the test checks that the detail window is gone and that the card link was
	/// recorded in Application.OpenedURLs, not opened.
	/// </summary>
	[Fact]
	public void MandrakeDetail_ShowsCardLinkAndBack()
	{
		InGarden(new[] { 42 });
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowMandrakeList");
		Tap(Icons + "icon82", "ShowInfo");
		Assert.Equal("Mandrake 42", Text("mandrakeDetail(Clone)/_TxtmName"));
		Assert.Equal("30 coins" + Environment.NewLine + "1 found", Text("mandrakeDetail(Clone)/_TxtPrice"));
		Assert.Equal("Found 1/3", Text("mandrakeDetail(Clone)/masterMax/count"));
		Assert.Equal("ci_wild", Sprite("mandrakeDetail(Clone)/_ciBanner"));
		Tap("mandrakeDetail(Clone)", "OpenUrlBtn");
		Assert.Contains("http://127.0.0.1/wild", Application.OpenedURLs);
		Tap("mandrakeDetail(Clone)", "BtnBack");
		Assert.Null(Find("mandrakeDetail(Clone)"));
	}

	[Fact]
	public void MandrakeDetail_AtMasterCountShowsRareChance()
	{
		// Set before InGarden so that mandrake 1 is written with a count of 3, the master count
		// shown as "1/3" in the other detail test. The gauge is then full at 1.
		bookCount = 3;
		InGarden(new[] { 1 });
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowMandrakeList");
		Tap(Icons + "icon0", "ShowInfo");
		Assert.Equal("Rare chance : Rare", Text("mandrakeDetail(Clone)/masterMax/count"));
		Assert.Equal(1f, Find("mandrakeDetail(Clone)/masterMax/gauge").GetComponent<UISlider>().sliderValue);
	}

	[Fact]
	public void Illustration_ShowsTitleAndSavesScreenshot()
	{
		InGarden(new int[0], "1:1", "1:2");
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowIllustList");
		Tap("book_illust_Panel(Clone)/listPanel/icon0", "ShowInfo");
		Assert.Equal("Picture 1", Text("illustscene(Clone)/infoWin/title"));
		Assert.Equal("Artist: Artist 1", Text("illustscene(Clone)/infoWin/artist"));
		// Cleared so that the check below sees only the calls made after this tap.
		AndroidJavaObject.Calls.Clear();
		Tap("illustscene(Clone)", "takeIllust");
		// The screenshot check comes only after these frames, so the Android call may happen
		// during them rather than in the tap itself.
		Engine.Frames(100);
		Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("veltalor.util.Screenshot.CopyFileToCamera(") && c.EndsWith("_Mandrake.png)"));
		Tap("illustscene(Clone)", "closeScene");
		Assert.Null(Find("illustscene(Clone)"));
	}

	/// <summary>
	/// Pages go forward, back and forward again; the second character must still be mirrored after
	/// its page is rebuilt. The story ends on the last PageNext. Money stays at the starting 50, so
	/// a replay costs nothing.
	/// </summary>
	[Fact]
	public void StoryBook_ReplaysStoryWithoutRewards()
	{
		InGarden(new int[0], "1:1");
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowStoryList");
		Tap("book_story_Panel(Clone)/listPanel/story0/eventSlot/EventSlot0", "ViewStoryAgain");
		Assert.Equal("Story 1 begins." + Environment.NewLine + "The mandrakes wake up.", Text("StoryLoading(Clone)/eve_text"));
		Tap("StoryLoading(Clone)", "PageNext");
		Assert.Equal("The mandrakes smile." + Environment.NewLine + "Story 1 ends.", Text("StoryLoading(Clone)/eve_text"));
		Tap("StoryLoading(Clone)", "PageView");
		Assert.Contains("Story 1 begins.", Text("StoryLoading(Clone)/eve_veiw_txt"));
		Tap("StoryLoading(Clone)", "HideEvent");
		Tap("StoryLoading(Clone)", "PagePrev");
		Tap("StoryLoading(Clone)", "PageNext");
		// The second character stays mirrored when its page comes again.
		Assert.True(Find("StoryLoading(Clone)").GetComponent<eventScene>().eve_chara[1].GetComponent<tk2dAnimatedSprite>().scale.x < 0);
		Tap("StoryLoading(Clone)", "PageNext");
		Assert.Null(Find("StoryLoading(Clone)"));
		Assert.Equal(50, Account.Money);
	}

	/// <summary>
	/// Slot 0 costs 10. Buying it takes 50 to 40 both on the server and in the local user data at
	/// index 1, marks the story on the server, and opens the story.
	/// </summary>
	[Fact]
	public void StoryList_BuysAndReadsStory()
	{
		InGarden(new[] { 1 });
		Tap("main_btn", "touchHouse");
		Tap("storyBtn", "ShowList");
		Assert.Equal("Story 1", Text("StoryList(Clone)/Slotlist/slot0/group"));
		Assert.Equal("10", Label("StoryList(Clone)/Slotlist/slot0/use_value"));
		Tap("StoryList(Clone)/Slotlist/slot0", "ShowEvent");
		Assert.Equal(40, Account.Money);
		Assert.Equal(40, msystem.LoadUserData()[1]);
		Assert.StartsWith("EVENTDATA_1_0", Account.Story[1]);
		Assert.StartsWith("Story 1 begins.", Text("StoryLoading(Clone)/eve_text"));
		Tap("StoryLoading(Clone)", "PageNext");
		Tap("StoryLoading(Clone)", "PageNext");
		Assert.Equal("You got a picture piece.", Text("StoryLoading(Clone)/event_result/background_1/name"));
		Tap("StoryLoading(Clone)", "ResultCompBtn");
		Assert.Null(Find("StoryLoading(Clone)"));
	}

	/// <summary>
	/// With 1:1 already read, slot1 is the group's last story. The first ResultCompBtn moves from
	/// the piece result to the completed-picture result, and the second opens the picture.
	/// </summary>
	[Fact]
	public void StoryList_LastStoryOfGroupUnlocksIllustration()
	{
		InGarden(new[] { 1 }, "1:1");
		Tap("main_btn", "touchHouse");
		Tap("storyBtn", "ShowList");
		Tap("StoryList(Clone)/Slotlist/slot1", "ShowEvent");
		Tap("StoryLoading(Clone)", "PageNext");
		Tap("StoryLoading(Clone)", "PageNext");
		Tap("StoryLoading(Clone)", "ResultCompBtn");
		Assert.Equal("You completed a picture!", Text("StoryLoading(Clone)/event_result/background_1/name"));
		Tap("StoryLoading(Clone)", "ResultCompBtn");
		Assert.Equal("Picture 1", Text("illustscene(Clone)/infoWin/title"));
	}

	/// <summary>
	/// Before the room story, room1 shows room_basic. Reading the room story makes the result show
	/// room_1 and changes the house room's sprite to room_1.
	/// </summary>
	[Fact]
	public void StoryList_RoomStoryOpensRoom()
	{
		InGarden(new[] { 1 }, "1:1", "1:2");
		Tap("main_btn", "touchHouse");
		Assert.Equal("room_basic", Sprite(Room));
		Tap("storyBtn", "ShowList");
		Tap("StoryList(Clone)", "ChangeCate2");
		Assert.Equal("Room Story 1", Text("StoryList(Clone)/Slotlist/slot0/group"));
		Tap("StoryList(Clone)/Slotlist/slot0", "ShowEvent");
		Assert.Equal(15, Account.Star);
		Tap("StoryLoading(Clone)", "PageNext");
		Tap("StoryLoading(Clone)", "PageNext");
		Assert.Equal("A new room is open!", Text("StoryLoading(Clone)/event_result/background_1/name"));
		Assert.Equal("room_1", Sprite("StoryLoading(Clone)/event_result/image_3"));
		Tap("StoryLoading(Clone)", "ResultCompBtn");
		Assert.Null(Find("StoryLoading(Clone)"));
		Assert.Equal("room_1", Sprite(Room));
	}

	/// <summary>
	/// With 5 coins against the 10-coin price, a shop window with priceType 1 opens and the story
	/// does not.
	/// </summary>
	[Fact]
	public void StoryList_TooFewCoinsOffersShop()
	{
		InGarden(5, new[] { 1 });
		Tap("main_btn", "touchHouse");
		Tap("storyBtn", "ShowList");
		Tap("StoryList(Clone)/Slotlist/slot0", "ShowEvent");
		Assert.Equal(1, Find("goShopWin(Clone)").GetComponent<movetoscene>().priceType);
		Assert.Null(Find("StoryLoading(Clone)"));
	}

	/// <summary>
	/// The server holds 5 while the game still holds 50. The tap copies the server's 5 into local
	/// user data, shows the sync alert, and buys nothing.
	/// </summary>
	[Fact]
	public void StoryList_ServerCurrencyDiffers_Resyncs()
	{
		InGarden(new[] { 1 });
		Account.Money = 5;
		Tap("main_btn", "touchHouse");
		Tap("storyBtn", "ShowList");
		Tap("StoryList(Clone)/Slotlist/slot0", "ShowEvent");
		Assert.Equal(5, msystem.LoadUserData()[1]);
		Assert.Equal("Your data was synced. Please try again.", Text("alertWinFlower(Clone)/msg"));
		Assert.Null(Find("StoryLoading(Clone)"));
	}

	[Fact]
	public void StoryList_ServerStoryDiffers_Resyncs()
	{
		InGarden(new[] { 1 });
		// Replaces the first 11 characters of the server's story string, the length of
		// "EVENTDATA_1", and keeps the rest. This makes the server and local story data differ, so
		// the local copy must take the server's value while money stays at 50.
		Account.Story[1] = "EVENTDATA_1" + Account.Story[1].Substring(11);
		Tap("main_btn", "touchHouse");
		Tap("storyBtn", "ShowList");
		Tap("StoryList(Clone)/Slotlist/slot1", "ShowEvent");
		Assert.Equal(Account.Story[1], Memory.Instance.LoadEventData[1]);
		Assert.Equal("Your data was synced. Please try again.", Text("alertWinFlower(Clone)/msg"));
		Assert.Equal(50, Account.Money);
	}

	/// <summary>
	/// Mandrake 1 owned with story 2:1 read: room1 shows room_1 and plays the stand clip on m1,
	/// while m2 and room2 stay inactive.
	/// </summary>
	[Fact]
	public void House_ShowsRoomsOfOwnedMandrakes()
	{
		InGarden(new[] { 1 }, "2:1");
		Tap("main_btn", "touchHouse");
		Assert.Equal("room_1", Sprite(Room));
		Assert.Equal("mandrake0_0_stand", Find(Room + "/m1").GetComponent<tk2dAnimatedSprite>().clipPlaying);
		Assert.False(Find(Room + "/m2").active);
		Assert.False(Find("house(Clone)/house1/grid/floor1/room2").active);
	}

	[Fact]
	public void House_GroupDetailShowsMembersAndOpensMandrake()
	{
		InGarden(new[] { 1, 2 });
		Tap("main_btn", "touchHouse");
		Tap(Room + "/GroupViewBtn0", "touched");
		Assert.Equal("Sprout Group", Text("house(Clone)/detail_ui/mandrake_Name/title"));
		Assert.Equal("Mandrake 1", Text("house(Clone)/detail_ui/mandrake_Name/event_name_1"));
		Assert.Equal("mandrake0_0_0", Sprite("house(Clone)/detail_ui/mandrake1"));
		Tap(Room + "/m1", "ViewMandrake");
		Assert.Equal("Mandrake 1", Text("mandrakeDetail(Clone)/_TxtmName"));
		// Closing the group must put the room back at z 0 and enable dragging on the group button
		// again. The second group then shows its own first cell and an empty third cell.
		Tap("house(Clone)", "closeGroup");
		Assert.Equal(0, Find(Room).transform.localPosition.z);
		Assert.True(Find(Room + "/GroupViewBtn0").GetComponent<UIDragPanelContents>().enabled);
		// The next group shows its own three cells.
		Tap("house(Clone)/house1/grid/floor1/room2/GroupViewBtn1", "touched");
		Assert.Equal("mandrake1_1_0", Sprite("house(Clone)/detail_ui/mandrake1"));
		Assert.Equal("mandrake_empty", Sprite("house(Clone)/detail_ui/mandrake3"));
	}

	/// <summary>
	/// Both stories of group 1 are read. Illustration 2 counts "0/2" and does not open on a tap,
	/// while illustration 1 shows its title and artist and opens the picture scene.
	/// </summary>
	[Fact]
	public void House_GroupIllustrationOpensWhenItsStoriesAreRead()
	{
		InGarden(new[] { 1 }, "1:1", "1:2");
		Tap("main_btn", "touchHouse");
		Tap(Room + "/GroupViewBtn0", "touched");
		const string Illust2 = "house(Clone)/detail_ui/illust2/illust_icon2";
		Assert.Equal("0/2", Find(Illust2 + "/illust_price").GetComponent<tk2dTextMesh>().text);
		Tap(Illust2, "GetIllust");
		Assert.Null(Find("illustscene(Clone)"));
		const string Illust1 = "house(Clone)/detail_ui/illust1/illust_icon1";
		Assert.Equal("Picture 1" + Environment.NewLine + "Artist: Artist 1", Text(Illust1 + "/illustDiscriptObj"));
		Tap(Illust1, "GetIllust");
		Assert.Equal("Picture 1", Text("illustscene(Clone)/infoWin/title"));
	}
}
