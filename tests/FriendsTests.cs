/*
 * Drives the friends screen end to end against the in-process server. Each test first makes its
 * other players, each in its own data folder, then starts this phone's account in the garden,
 * opens the friends window from the menu and taps its buttons by object path and method name.
 * Friendships, requests and presents are written straight into the server's account records. The
 * tests then check both what the screen shows and what the server ends up holding. OtherPlayer has
 * to run before InGarden, because each restarts the player and the last start decides whose
 * session is live.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The friends screen's jobs, driven from the garden's menu; the other player is a second account made on another phone.</summary>
public class FriendsTests : GameTest
{
	/// <summary>A second account, made from the title on another phone (its own data folder); returns its uuid.</summary>
	string OtherPlayer(string nick)
	{
		// Starts the player on a subfolder named after the nickname, so "Bob" gets DataDir/Bob and
		// his saved data never mixes with this phone's DataDir.
		Player.Start(Url, Path.Combine(DataDir, nick));
		// NewAccount stops once the tutorial scene loads, so this account exists on the server but
		// never reaches the garden.
		return NewAccount(nick);
	}

	/// <summary>This phone's new account in the garden; with a friend given, the two are friends on the server (as an accepted request leaves them).</summary>
	string InGarden(string nick, string friend = null)
	{
		// Restarting on DataDir switches back from any other player's folder, so Memory.Instance
		// afterwards holds this phone's account.
		Player.Start(Url, DataDir);
		NewAccountInGarden(nick);
		if (friend != null)
		{
			// The link is added on both accounts, because each Friends list is read separately;
			// DeleteAFriend, for example, expects both lists to end empty.
			Server.Accounts[Memory.Instance.uuid].Friends.Add(friend);
			Server.Accounts[friend].Friends.Add(Memory.Instance.uuid);
		}
		return Memory.Instance.uuid;
	}

	static void OpenFriends()
	{
		Tap("main_btn", "touchFriends");
		// Waits until the friend count label exists and the connecting overlay is gone, so the
		// list has loaded from the server before a test reads it; after RunUntil's 600 frames the
		// assert fails instead.
		Assert.True(RunUntil(() => Find("count_friendMax") != null && Find("connectSeverOBJ(Clone)") == null));
	}

	/// <summary>The newest alert's message.</summary>
	static string Alert()
	{
		// Last takes the most recently added alert root, so after several alerts the newest
		// message is read; it throws if no alert is on screen.
		return Engine.Roots.Last(r => r.name == "alertWinFlower(Clone)").transform.FindChild("msg").GetComponent<UISysFontLabel>().Text;
	}

	/// <summary>
	/// Prefix for list rows: row 0 is this player's own entry and row 1 the first friend, as
	/// ListFriends shows with Ann and then Bob.
	/// </summary>
	const string Grid = "friends(Clone)/friendlist/grid/";

	[Fact]
	public void ListFriends()
	{
		// Cleo is not a friend yet, so the first load counts one friend.
		string bob = OtherPlayer("Bob"), cleo = OtherPlayer("Cleo");
		string ann = InGarden("Ann", bob);
		OpenFriends();
		Assert.Equal("Friends 1 / 30", Text("count_friendMax"));
		Assert.Equal("Watering cans 0 / 10", Text("friends(Clone)/watercountObj"));
		// The own account fills row 0 but is not counted, so one friend gives "Friends 1 / 30"
		// with two rows filled.
		Assert.Equal("Ann", Text(Grid + "0/name"));
		Assert.Equal("Bob", Text(Grid + "1/name"));
		Assert.Equal("Last login: today", Text(Grid + "1/logintime"));
		// Row 2 exists but stays inactive, since only two entries are listed.
		Assert.False(Find(Grid + "2").active);

		// Pulled down and let go: the list reloads with the friend who came since.
		Server.Accounts[ann].Friends.Add(cleo);
		// Cleo is added on the server only, so the screen shows her only after the refresh below.
		Server.Accounts[cleo].Friends.Add(ann);
		// The list is moved to x 1600, the camera's x in the friends area according to
		// MoveBetweenAreas, before the drag.
		Find("friends(Clone)/friendList").transform.position = new Vector3(1600, 150, 0);
		// A press at y 500 held for one frame and a release at y 300 make a 200-pixel downward
		// drag.
		Input.mousePosition = new Vector3(0, 500, 0);
		Input.mouseDown = true;
		Engine.Frame();
		Input.mousePosition = new Vector3(0, 300, 0);
		Input.mouseUp = true;
		// The reload goes through the server, so it is awaited over frames rather than read at
		// once.
		Assert.True(RunUntil(() => Text("count_friendMax") == "Friends 2 / 30"));
	}

	[Fact]
	public void FindAFriendAndSendARequest()
	{
		string quill = OtherPlayer("Quill");
		string ann = InGarden("Ann");
		OpenFriends();
		Tap("friends(Clone)", "FindFriendScene");
		// Before any search the list already shows Quill in row 1, because he is the only other
		// account.
		Assert.Equal("Quill", Text("FindScene(Clone)/ListWin/friend_list_1/friend_username"));
		// The lowercase, partial text "quil" is enough to find Quill.
		Tap("FindScene(Clone)", "OnType", "quil");
		Tap("FindScene(Clone)", "SearchOn");
		Assert.Equal("Search results (1)", Text("FindScene(Clone)/ListWin/Recommend"));
		Assert.Equal("1 / 1", Label("FindScene(Clone)/UIWin/page_obj/friend_page"));
		// Row 1's button sends the request, and the server then lists Ann as Quill's only pending
		// request.
		Tap("FindScene(Clone)", "AcceptFriend", "FindScene(Clone)/ListWin/friend_list_1/1");
		Assert.Equal("Your friend request was sent.", Alert());
		Assert.Equal(new[] { ann }, Server.Accounts[quill].Requests);
	}

	[Fact]
	public void SearchNeedsANameAndSaysWhenNoneIsFound()
	{
		OtherPlayer("Bob");
		InGarden("Ann");
		OpenFriends();
		Tap("friends(Clone)", "FindFriendScene");
		// With nothing typed the search is refused with its own alert.
		Tap("FindScene(Clone)", "SearchOn");
		Assert.Equal("Please enter a name to search for.", Alert());
		Tap("FindScene(Clone)", "OnType", "Zed");
		Tap("FindScene(Clone)", "SearchOn");
		// "Zed" matches no account, since only Bob and Ann exist.
		Assert.Equal("No players were found.", Alert());
	}

	[Fact]
	public void FiveResultsMakeOnePage()
	{
		// Five players, Wrena through Wrene, all match "wren".
		foreach (string n in new[] { "a", "b", "c", "d", "e" }) OtherPlayer("Wren" + n);
		InGarden("Ann");
		OpenFriends();
		Tap("friends(Clone)", "FindFriendScene");
		Tap("FindScene(Clone)", "OnType", "wren");
		Tap("FindScene(Clone)", "SearchOn");
		Assert.Equal("1 / 1", Label("FindScene(Clone)/UIWin/page_obj/friend_page"));
		// "1 / 1" with no next button shows that all five results fit on one page.
		Assert.False(Find("FindScene(Clone)/UIWin/page_obj/friend_page_next").active);
	}

	[Fact]
	public void AcceptARequest()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann");
		// The request is put straight into Ann's server record, as if Bob had sent it.
		Server.Accounts[ann].Requests.Add(bob);
		OpenFriends();
		// The badge on the friends screen counts the pending requests.
		Assert.Equal("1", Label("friends(Clone)/RequestCount"));
		Tap("friends(Clone)", "AcceptFriendScene");
		Assert.Equal("Friend requests (1)", Text("RequestFriendScene(Clone)/requestCountObj"));
		Tap("RequestFriendScene(Clone)", "AcceptFriend_OK", "RequestFriendScene(Clone)/ListWin/friend_list_1/1");
		// Accepting reloads the friends list from the server, which is why the count is awaited.
		Assert.True(RunUntil(() => Text("count_friendMax") == "Friends 1 / 30"));
		Assert.Equal("Bob", Text(Grid + "1/name"));
		Assert.Equal(new[] { ann }, Server.Accounts[bob].Friends);
		Assert.False(Find("RequestFriendScene(Clone)/ListWin/friend_list_1").active);
		// With the only request handled, the request row is hidden and the count label is left
		// empty.
		Assert.Equal("", Text("RequestFriendScene(Clone)/requestCountObj"));
	}

	[Fact]
	public void RefuseARequest()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann");
		Server.Accounts[ann].Requests.Add(bob);
		OpenFriends();
		Tap("friends(Clone)", "AcceptFriendScene");
		// The _no button refuses: the request is removed and no friendship is added on Ann's side.
		Tap("RequestFriendScene(Clone)", "AcceptFriend_CANCEL", "RequestFriendScene(Clone)/ListWin/friend_list_1/1_no");
		Assert.Empty(Server.Accounts[ann].Requests);
		Assert.Empty(Server.Accounts[ann].Friends);
		Assert.False(Find("RequestFriendScene(Clone)/ListWin/friend_list_1").active);
	}

	[Fact]
	public void AFullFriendListTakesNoMore()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann");
		Server.Accounts[ann].Requests.Add(bob);
		// A limit of 0 makes any accept overflow; the finally puts back 30, because Server is
		// static and shared by every test.
		Server.MaxFriends = 0;
		try
		{
			OpenFriends();
			Tap("friends(Clone)", "AcceptFriendScene");
			Tap("RequestFriendScene(Clone)", "AcceptFriend_OK", "RequestFriendScene(Clone)/ListWin/friend_list_1/1");
			Assert.Equal("Your friend list is full.", Alert());
			Assert.Empty(Server.Accounts[ann].Friends);
		}
		finally { Server.MaxFriends = 30; }
	}

	[Fact]
	public void DeleteAFriend()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann", bob);
		OpenFriends();
		Tap("friends(Clone)", "ShowDelPanel");
		Assert.Equal("Bob", Text("FriendDelPanel(Clone)/friendlist/1/name"));
		Tap("FriendDelPanel(Clone)/friendlist/1", "DelFriend");
		Assert.Equal("The friend was removed.", Alert());
		// Removal clears the friendship on both accounts and hides the panel row.
		Assert.Empty(Server.Accounts[ann].Friends);
		Assert.Empty(Server.Accounts[bob].Friends);
		Assert.False(Find("FriendDelPanel(Clone)/friendlist/1").active);
	}

	[Fact]
	public void SendAPresent()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann", bob);
		OpenFriends();
		Tap(Grid + "1/send_btn", "SendPresent");
		Assert.Equal("You sent a watering can to your friend.", Alert());
		// Presents are counted on the receiver's record and keyed by the sender, so Bob's Presents
		// at Ann's uuid becomes 1.
		Assert.Equal(1, Server.Accounts[bob].Presents[ann]);
		// The button's sprite changes after sending, which is waited for over frames.
		Assert.True(RunUntil(() => Find(Grid + "1/send_btn").GetComponent<UISprite>().spriteName == "UI_btn_present_friends_02"));
	}

	[Fact]
	public void SendPresentsToAll()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann", bob);
		OpenFriends();
		Tap("friends(Clone)", "SendPresentAll");
		Assert.Equal("You sent gifts to 1 friends.", Alert());
		Assert.Equal(1, Server.Accounts[bob].Presents[ann]);
		// Send-all also sets tutorial entry 104 to 1 on Ann's server record.
		Assert.Equal(1, Server.Accounts[ann].Tutorial.Get(104));
		// After ten frames a second send-all finds Bob already gifted and reports that no one is
		// left.
		Engine.Frames(10);
		Tap("friends(Clone)", "SendPresentAll");
		Assert.Equal("There is no one to send a gift to.", Alert());
	}

	[Fact]
	public void NoFriendsNoPresents()
	{
		InGarden("Ann");
		OpenFriends();
		// With an empty friend list, send-all stops at its own alert.
		Tap("friends(Clone)", "SendPresentAll");
		Assert.Equal("You have no friends yet.", Alert());
	}

	[Fact]
	public void TakeAPresent()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann", bob);
		// A pending present from Bob, keyed by his uuid, with a count of 1.
		Server.Accounts[ann].Presents[bob] = 1;
		OpenFriends();
		Tap(Grid + "1/take_btn", "TakePresent");
		Assert.Equal("You received a watering can.", Alert());
		Assert.Equal(1, msystem.GetShopItemCount(140));
		// Taking it adds 1 to shop item 140 on the phone and empties Ann's Presents on the server.
		Assert.Empty(Server.Accounts[ann].Presents);
		Assert.True(RunUntil(() => Text("friends(Clone)/watercountObj") == "Watering cans 1 / 10"));
	}

	[Fact]
	public void TakeAllPresents()
	{
		string bob = OtherPlayer("Bob");
		string ann = InGarden("Ann", bob);
		Server.Accounts[ann].Presents[bob] = 1;
		OpenFriends();
		Tap("friends(Clone)", "TakePresentAll");
		// The message carries the number of cans taken, here 1; ten frames later a second take-all
		// finds nothing left.
		Assert.Equal("You received 1 watering cans.", Alert());
		Assert.Equal(1, msystem.GetShopItemCount(140));
		Engine.Frames(10);
		Tap("friends(Clone)", "TakePresentAll");
		Assert.Equal("There are no gifts to receive.", Alert());
	}

	[Fact]
	public void EditTheComment()
	{
		string ann = InGarden("Ann");
		OpenFriends();
		Tap("friends(Clone)", "LoadUserDetail");
		// The comment is saved through the edit window, but the list's row 0 shows it only after
		// the window closes and the list refreshes.
		Tap("FriendInfoEdit(Clone)", "ChangeComment", "Hello there");
		Assert.Equal("Your profile was saved.", Alert());
		Assert.Equal("Hello there", Text("FriendInfoEdit(Clone)/usercommentObj"));
		Tap("FriendInfoEdit(Clone)", "CloseSubWin");
		Assert.True(RunUntil(() => Text(Grid + "0/comment") == "Hello there"));
	}

	[Fact]
	public void ChangeTheNicknameForStars()
	{
		string ann = InGarden("Ann");
		OpenFriends();
		Tap("friends(Clone)", "LoadUserDetail");
		// Submitting the current name "Ann" is refused, while a different name is saved.
		Tap("FriendInfoEdit(Clone)", "ChangeName", "Ann");
		Assert.Equal("That name cannot be used.", Alert());
		Tap("FriendInfoEdit(Clone)", "ChangeName", "Annie");
		Assert.Equal("Your profile was saved.", Alert());
		Assert.Equal("Annie", Server.Accounts[ann].Nickname);
		// The change costs stars: the phone's user data at index 2 and the server's Star both end
		// at 15.
		Assert.Equal(15, msystem.LoadUserData()[2]);
		Assert.Equal(15, Server.Accounts[ann].Star);
	}

	[Fact]
	public void AFailedNicknameChangeCanBeTriedAgain()
	{
		string ann = InGarden("Ann");
		OpenFriends();
		Tap("friends(Clone)", "LoadUserDetail");
		string url = Memory.Instance.serverUrl;
		// Port 1 on loopback has no server behind it, so this change fails to connect.
		Memory.Instance.serverUrl = "http://127.0.0.1:1/";
		Tap("FriendInfoEdit(Clone)", "ChangeName", "Anouk");
		Assert.Equal("Could not connect to the server. Please try again.", Alert());
		// The failed change saves nothing under "firstnickname". Once the URL is restored, the
		// same name goes through and is stored both on the server and in ES2.
		Assert.False(ES2.Exists(Memory.Instance.SavePath + "firstnickname"));
		Memory.Instance.serverUrl = url;
		Tap("FriendInfoEdit(Clone)", "ChangeName", "Anouk");
		Assert.Equal("Your profile was saved.", Alert());
		Assert.Equal("Anouk", Server.Accounts[ann].Nickname);
		Assert.Equal("Anouk", ES2.Load<string>(Memory.Instance.SavePath + "firstnickname"));
	}

	[Fact]
	public void PickAnAvatarAndAnIllustration()
	{
		string ann = InGarden("Ann");
		// The server starts with avatar 5 and illustration 3, so picking entry 0 shows a real
		// change.
		Server.Accounts[ann].Avata = 5;
		Server.Accounts[ann].AvataIllust = 3;
		Memory.Instance.LoadBookDataNormal.Set(1, 1); // as a harvest of mandrake 1 leaves the book
		OpenFriends();
		Tap("friends(Clone)", "LoadUserDetail");
		Tap("FriendInfoEdit(Clone)", "ChangeAvata");
		// Entry 0 of the avatar list sets Avata to 1.
		Tap("FriendInfoEdit(Clone)/avata_list/Panel/0", "SetAvata");
		Assert.Equal(1, Server.Accounts[ann].Avata);
		Tap("FriendInfoEdit(Clone)", "ChangeIllust");
		// The same SetAvata on the illustration list sets AvataIllust to 0 and saves "0" under
		// "userillust".
		Tap("FriendInfoEdit(Clone)/illust_list/Panel/0", "SetAvata");
		Assert.Equal("Your profile was saved.", Alert());
		Assert.Equal(0, Server.Accounts[ann].AvataIllust);
		Assert.Equal("0", ES2.Load<string>(Memory.Instance.SavePath + "userillust"));
	}
}
