// The player's two tables: the scenes (root objects and scripts that start each scene the code loads, and what a scene sets) and the PlayMaker steps (events whose FSM state continues a job by calling a method).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OwlDataAssetComponent;

public static class Scenes
{
	/// <summary>The scene that app_start's FSM loads at install_end; the code never names it.</summary>
	public const string Title = "title";

	static GameObject Root(string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	/// <summary>A prefab the scene refers to: an object outside the scene (as Resources.Load gives one) with these scripts.</summary>
	static GameObject Prefab(string name, params Type[] scripts)
	{
		GameObject go = (GameObject)Resources.Load(name);
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	/// <summary>A child object with these scripts.</summary>
	static GameObject Child(GameObject parent, string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	static int Rows(string table, string column, string value) { return OwlDataAssetManager.Instance.FindData(table, column, value).Count; }

	public static void Build(string scene)
	{
		switch (scene)
		{
			case "0_logo":
				Root("logo", typeof(logo));
				// The logo scene moves on to the download scene once shown.
				Application.LoadLevel("update");
				break;
			case "update":
				Root("soundControl", typeof(soundControl));
				GameObject update = Root("update", typeof(app_start), typeof(PlayMakerFSM));
				update.GetComponent<app_start>().ServerDown.GetComponent<serverdown>().main = update;
				update.GetComponent<app_start>().moveUpdate.SetActiveRecursively(false);
				break;
			case Title:
				Root("soundControl", typeof(soundControl));
				GameObject title = Root("title", typeof(title_main), typeof(title_gamestart), typeof(titlescene), typeof(PlayMakerFSM));
				Root("nickname", typeof(titl_nickname)).GetComponent<titl_nickname>().mainPanel = title;
				title.GetComponent<title_main>().blockuser.AddComponent<blockuser>();
				title.GetComponent<title_main>().alertWindow.AddComponent<alertWin>();
				title_fblogin fb = Root("Facebook_Login", typeof(title_fblogin)).GetComponent<title_fblogin>();
				fb.mainPanel = title;
				// The id/password window prefab with its panels' scripts, and its alert prefab.
				foreach (Type t in new[] { typeof(login_select_title), typeof(login_owlogin), typeof(login_findpass), typeof(login_answer), typeof(login_resetpass) }) fb.LoginSelectTitle.AddComponent(t);
				fb.LoginSelectTitle.GetComponent<login_select_title>().alertWindow.AddComponent<alertWin>();
				Root("Facebook_Result", typeof(Handler_Facebook_title));
				// privacy_win.cs:17: the privacy window is asked until it was agreed.
				if (PlayerPrefs.GetString("PrivacyAgreed") != "1") Root("privacy", typeof(privacy_win));
				Root("Camera");
				Root("EscMenu", typeof(android_backkey)).GetComponent<android_backkey>().exitPanel.AddComponent<android_backwin>();
				// title_main.cs:32-35: the notice window it cloned (unless hidden for today) holds title_notice.
				GameObject notice = Engine.FindByName("NoticePanel(Clone)");
				if (notice != null) notice.AddComponent<title_notice>();
				break;
			case "tutorial":
				Root("soundControl", typeof(soundControl));
				// tutorial_scene.cs:171: the glowing flower that marker 1 shows; touched (its button), its FSM cuts it and opens step 2's talk window.
				Root("main", typeof(tutorial_scene), typeof(PlayMakerFSM)).GetComponent<tutorial_scene>().flowerInfo.AddComponent<tk2dButton>().ButtonPressedEvent += b => Tutorial(2);
				break;
			case "main":
				Root("soundControl", typeof(soundControl));
				Root("Camera");
				GameObject[] flowers = new GameObject[16];
				for (int p = 1; p <= 4; p++)
				{
					GameObject potObj = new GameObject("pot" + p);
					for (int i = 1; i <= 4; i++)
					{
						GameObject slot = new GameObject(i.ToString());
						slot.transform.parent = potObj.transform;
						GameObject f = new GameObject("flower");
						f.transform.parent = slot.transform;
						f.AddComponent<flower_seed>();
						f.AddComponent<flower>().flowerID = (p - 1) * 4 + i;
						flowers[(p - 1) * 4 + i - 1] = f;
					}
					potObj.AddComponent<PlayMakerFSM>();
					pot pt = potObj.AddComponent<pot>();
					pt.potId = p;
					pt.potAttribute = p;
					potObj.AddComponent<potUpgradebtn>().potID = p;
					// potupgradeconfirm.cs:116: the upgrade window's list has a slot per flowerInfo row of a pot.
					GameObject mList = potObj.GetComponent<potUpgradebtn>().upgradePanel.AddComponent<potupgradeconfirm>().mList;
					for (int i = 0; i < OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("flowerInfo", "pot", "1").Count; i++) new GameObject("icon" + i).transform.parent = mList.transform;
					// pot.cs:94 clones the buy sign of a pot not bought yet (named per pot, so each locked pot's sign can be touched); no flower is ready yet (pot.cs:124).
					pt.potbuypanel.name = "potbuypanel" + p;
					pt.getFlowerId = new GameObject[4];
				}
				GameObject main = Root("main", typeof(PlayMakerFSM));
				ingame game = main.AddComponent<ingame>();
				game.flowers = flowers;
				// The flower info window (a prefab child of main, cloned by flower.ViewFlowerInfo) holds the seed list prefab, which
				// flower_seed.cs:137 and setseedinvenBtn.cs:27 find by its clone name "seedList(Clone)"; the list has its seed slots.
				flowergrowcomplete info = game.flowerInfoWin.AddComponent<flowergrowcomplete>();
				game.flowerInfoWin.AddComponent<PlayMakerFSM>();
				info.seedInvenWin.name = "seedList";
				info.seedInvenWin.AddComponent<PlayMakerFSM>();
				GameObject seedSlots = info.seedInvenWin.AddComponent<setseedinvenWin>().ListPanel;
				for (int i = 1; i <= 6; i++) new GameObject("slot" + i).transform.parent = seedSlots.transform;
				// The daily reward window's grid holds the seven day cells (daily_reward_main.cs:19).
				GameObject days = game.DailyRewardWindow.AddComponent<daily_reward_main>().grid;
				for (int i = 1; i <= 7; i++) new GameObject("day" + i).transform.parent = days.transform;
				main.AddComponent<ini_main>();
				main.AddComponent<main_reduceflowertime>().flowerObj = flowers;
				Root("main_btn", typeof(mainmenu));
				Root("bottom_UI", typeof(mainmenu_bottomUI));
				Root("wildmain", typeof(wild_main));
				Root("weather", typeof(main_weather));
				Root("wild_btn", typeof(main_wild_btn));
				Root("RainBtn", typeof(main_rainSystem));
				Root("HeartLight", typeof(main_heartLight)).GetComponent<main_heartLight>().cooltime_id = 2;
				// The rain gift's popup (congratulation_close.AcceptRain) and a ladybug (bug_ladybug, BugType 1); the story button is built with the story list below.
				Root("congratulation", typeof(congratulation_close), typeof(PlayMakerFSM));
				// bug_ladybug.cs:17: the ladybug's FSM timer calls SetPos (again after each "back" and "hide").
				GameObject ladybug = Root("ladybug", typeof(bug_ladybug), typeof(PlayMakerFSM));
				ladybug.GetComponent<bug_ladybug>().BugType = 1;
				LadybugTimer(ladybug.GetComponent<PlayMakerFSM>());
				Root("EscMenu", typeof(android_backkey)).GetComponent<android_backkey>().exitPanel.AddComponent<android_backwin>();
				// Wild event: wild_main's button is the scene's wild_btn; its panel prefab is found as "wild_Panel(Clone)" (wild_kickwin.cs:29),
				// friend rows sit three levels under the panel (wild_friend.cs:17), help rows are named list_0..list_3 (wild_helplist.cs:25-63),
				// each icon grid holds three icons (wild_poticons.cs:25); the notice and banner are scene objects (wild_panel.cs:363-369).
				wild_main wm = GameObject.Find("wildmain").GetComponent<wild_main>();
				UnityEngine.Object.DestroyImmediate(wm.wild_btn);
				wm.wild_btn = Engine.FindByName("wild_btn");
				wm.wildPanel.name = "wild_Panel";
				wild_panel wp = wm.wildPanel.AddComponent<wild_panel>();
				wm.wildPanel.AddComponent<wild_helpme>();
				wm.wildPanel.AddComponent<wild_helpfriend>().help_result_panel.AddComponent<wild_helpresult>();
				wp.grid.transform.parent = wp.transform.FindChild("friends");
				for (int i = 0; i < 5; i++) wp.grid.transform.FindChild("friend" + i);
				wild_helplist wildHelp = wp.helpList_Panel.AddComponent<wild_helplist>();
				// wild_detail.cs:240: the heart window (info_detail) opens the same help list.
				wild_detail wildDetail = wp.info_detail.AddComponent<wild_detail>();
				UnityEngine.Object.DestroyImmediate(wildDetail.helpList_Panel);
				wildDetail.helpList_Panel = wp.helpList_Panel;
				wildHelp.about_bonus_panel.AddComponent<wild_aboutbonus>();
				foreach (string row in new[] { "list_0", "list_1", "list_2", "list_3", "list_3", "list_3" }) new GameObject(row).transform.parent = wildHelp.helpList_Grid.transform;
				wild_poticons wildIcons = wp.iconList_Panel.AddComponent<wild_poticons>();
				for (int i = 0; i < 3; i++) { wildIcons.iconList_icon_n.transform.FindChild("normal" + i); wildIcons.iconList_icon_r.transform.FindChild("rare" + i); }
				Root("wild_notice", typeof(wild_notice), typeof(wild_notice_panel));
				Root("wild_banner", typeof(wild_banner));
				// save_playtime.SaveTime: the play-time sync, on the main object; its FSM calls it each minute while the garden is open.
				main.AddComponent<save_playtime>().StartCoroutine(EveryMinute(main, "SaveTime"));
				// mainmenu.cs:55: the content-update popup's button (go_update.GoUpdate).
				GameObject.Find("main_btn").GetComponent<mainmenu>().ContentVer.AddComponent<go_update>();
				// optionWindow (app_start.cs:457, opened by mainmenu.touchOption): its scripts and the mail and achievement panels its buttons open.
				optionmain option = Memory.Instance.optionPanel.GetComponent<optionmain>();
				option.GetComponent<PlayMakerFSM>();
				option.mail_Panel.GetComponent<mail_main>();
				option.achieve_Panel.GetComponent<achieve_main>();
				// ingame.Alert's window closes itself (alertWin.CloseWin).
				main.GetComponent<ingame>().alertWinFlower.GetComponent<alertWin>();
				// lib_Facebook.Login: the activity answers to Facebook_Result (Handler_Facebook_ingame -> optionmain.ResultFacebook).
				Root("Facebook_Result", typeof(Handler_Facebook_ingame));
				BuildBookHouseStory(main.GetComponent<ingame>());
				// The friends prefab (app_start.cs:443): own card "0" and 30 friend cards in friendlist/grid (friendsmain.cs:150,206),
				// its windows under the names their code finds (friend_delete.cs:50, friendinfo_setavata_icon.cs:58), the pull-to-refresh list (friendsmain.cs:294), the delete
				// window's 30 rows, and the avatar and illustration pickers (one icon a table row) that friendinfo's FSM opens.
				friendsmain fm = Memory.Instance.friendPanel.GetComponent<friendsmain>();
				fm.DelPanel.name = "FriendDelPanel";
				fm.EditInfoScene.name = "FriendInfoEdit";
				fm.transform.FindChild("friendList").gameObject.AddComponent<friend_list_refrash>();
				for (int i = 0; i <= 30; i++) fm.friendlist.transform.FindChild("grid/" + i);
				for (int i = 1; i <= 30; i++) fm.DelPanel.GetComponent<friend_delPanel>().friendlist.transform.FindChild(i.ToString());
				fm.FindScene.GetComponent<findfriendmain>();
				fm.RequestFriendScene.GetComponent<friendrequestmain>();
				fm.EditInfoScene.GetComponent<friendinfo>();
				fm.EditInfoScene.transform.FindChild("avata_list").gameObject.GetComponent<friendinfo_setavata_list>();
				fm.EditInfoScene.transform.FindChild("illust_list").gameObject.GetComponent<friendinfo_setavata_illust>();
				for (int i = 0; i < OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "type", "mandrake").Count; i++)
					fm.EditInfoScene.transform.FindChild("avata_list/Panel/" + i);
				for (int i = 0; i < OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("iconlist_Illust", "type", "illust").Count; i++)
					fm.EditInfoScene.transform.FindChild("illust_list/Panel/" + i);
				BuildShopMail();
				break;
		}
	}

	/// <summary>The shop, mail, achievement and help prefabs (issue 10): their scripts and the slots and rows they fill.</summary>
	static void BuildShopMail()
	{
		// shopPanel (app_start.cs:434, mainmenu.ViewShop): billing and the ad wall answer it by name (PurchaseResult, result_AdPopcorn).
		GameObject panel = Memory.Instance.ShopPanel;
		shopmain shop = panel.GetComponent<shopmain>();
		foreach (Type t in new[] { typeof(PlayMakerFSM), typeof(PurchaseResult), typeof(result_AdPopcorn) }) panel.GetComponent(t);
		// shopItemList.cs:14, shop_monthseedslot.cs:10: a slot's shopmain is four parents up; month-seed grid child 0 is the get-mandrake slot.
		shop.bankItemList = panel.transform.FindChild("panel/itemList/grid").gameObject;
		for (int i = 0; i < 6; i++) shop.bankItemList.transform.FindChild("item" + i).gameObject.GetComponent<shopItemList>();
		Transform seedGrid = shop.list_panel_2.transform.FindChild("itemList/grid");
		for (int i = 0; i < 3; i++) { GameObject slot = seedGrid.FindChild(i.ToString()).gameObject; if (i > 0) slot.GetComponent<shop_monthseedslot>(); }
		// shopcatemenu.cs:34: the tabs are indexed by shopCate 0..5 (mainmenu.touchShop opens tab 5).
		shopcatemenu cate = shop.CateMenu.GetComponent<shopcatemenu>();
		cate.CetaMenu = new GameObject[6];
		for (int i = 0; i < 6; i++) cate.CetaMenu[i] = cate.Grid.transform.FindChild("tab" + i).gameObject;
		// shopmain.BuyItem's confirm window (its yes button: confirmBtn.PressConfirm; its no: closebtn.CloseTouchNGUI) and ShowSeedDetail's panel with 3 normal and 3 rare cells.
		shop.confirmWin.GetComponent<PlayMakerFSM>();
		shop.confirmWin.GetComponent<confirmBtn>();
		shop.confirmWin.GetComponent<closebtn>().NGUI = true;
		shop_detail detail = shop.seedDetailPanel.GetComponent<shop_detail>();
		detail.GetComponent<PlayMakerFSM>();
		for (int i = 0; i < 3; i++) { detail.mlist_normal.transform.FindChild("m" + i); detail.mlist_rare.transform.FindChild("m" + i); }
		// The mail panel (app_start.cs:464, mainmenu.ShowMailPanel; and the options window's): a row (mail_list) per mail of a page.
		optionmain option = Memory.Instance.optionPanel.GetComponent<optionmain>();
		foreach (GameObject mail in new[] { Memory.Instance.mailPanel, option.mail_Panel })
		{
			mail.GetComponent<PlayMakerFSM>();
			for (int i = 0; i < 10; i++) mail.GetComponent<mail_main>().listObj.transform.FindChild("mail" + i).gameObject.GetComponent<mail_list>();
		}
		// optionmain.ShowAchieve / ShowHelp: a row per achievement (achieve_list) and per help page (help_list).
		option.achieve_Panel.GetComponent<PlayMakerFSM>();
		for (int i = 0; i < 6; i++) option.achieve_Panel.GetComponent<achieve_main>().listObj.transform.FindChild("achieve" + i).gameObject.GetComponent<achieve_list>();
		option.help_Panel.GetComponent<PlayMakerFSM>();
		for (int i = 0; i < 4; i++) option.help_Panel.GetComponent<help_main>().listObj.transform.FindChild("help" + i).gameObject.GetComponent<help_list>();
	}

	/// <summary>The book, story and house prefabs (viewers, book lists, story list, house), sized from the tables they show.</summary>
	static void BuildBookHouseStory(ingame ing)
	{
		GameObject illust = Prefab("illustscene", typeof(illustscene));
		GameObject detail = Prefab("mandrakeDetail", typeof(mandrakeDetail));
		GameObject story = Prefab("StoryLoading", typeof(eventScene));
		story.GetComponent<eventScene>().illustObj = illust;
		story.GetComponent<eventScene>().tutoWin = ing.tutoWin;
		ing.illustObj = illust;
		ing.mandrakeDetailObj = detail;
		ing.StoryLoading = story;
		// The book lists that the options window and bookmain open.
		GameObject bookM = Prefab("book_mandrake_Panel", typeof(book_listWin));
		bookM.GetComponent<book_listWin>().ListType = "mandrake";
		book_list_mandrake listM = bookM.GetComponent<book_listWin>().listPanel.AddComponent<book_list_mandrake>();
		foreach (GameObject b in listM.CetaMenu) b.transform.parent = bookM.transform;
		for (int i = 0; i < OwlDataAssetManager.Instance.GetDBDataCount("iconlist_Mandrake"); i++) Child(listM.gameObject, "icon" + i, typeof(bookicon));
		GameObject bookI = Prefab("book_illust_Panel", typeof(book_listWin));
		bookI.GetComponent<book_listWin>().ListType = "illust";
		GameObject listI = bookI.GetComponent<book_listWin>().listPanel;
		listI.AddComponent<book_list_illust>();
		for (int i = 0; i < Rows("iconlist_Illust", "type", "illust"); i++) Child(listI, "icon" + i, typeof(bookicon_illust));
		GameObject bookS = Prefab("book_story_Panel", typeof(book_listWin));
		bookS.GetComponent<book_listWin>().ListType = "story";
		GameObject listS = bookS.GetComponent<book_listWin>().listPanel;
		listS.AddComponent<book_list_story>();
		for (int i = 0; i < Rows("eventlist", "show", "1"); i++)
			foreach (GameObject b in Child(Child(listS, "story" + i), "eventSlot", typeof(book_storyList)).GetComponent<book_storyList>().EventSlot) b.AddComponent<book_storyAgainBtn>();
		optionmain option = Memory.Instance.optionPanel.GetComponent<optionmain>();
		option.book_mandrake_Panel = bookM;
		option.book_illust_Panel = bookI;
		option.book_story_Panel = bookS;
		bookmain book = Memory.Instance.optionPanel.transform.FindChild("bookmain").gameObject.GetComponent<bookmain>();
		book.book_mandrake_Panel = bookM;
		book.book_illust_Panel = bookI;
		book.book_story_Panel = bookS;
		// The story list (house area) with a slot per story row.
		GameObject storyList = Prefab("StoryList", typeof(story_listWin));
		int slots = Math.Max(Rows("event1", "show", "1"), Math.Max(Rows("event2", "show", "1"), Rows("event3", "show", "1")));
		for (int i = 0; i < slots; i++) Child(storyList.GetComponent<story_listWin>().Slotlist, "slot" + i, typeof(eventBtn));
		Child(Root("storyPanel", typeof(main_storyPanel)), "storyBtn", typeof(main_showEventList)).GetComponent<main_showEventList>().storyList = storyList;
		// The house: the building, then a floor per house row with two rooms of three mandrakes and the group button; the group detail.
		GameObject house = Memory.Instance.housePanel;
		mandrakehousemain houseMain = house.GetComponent<mandrakehousemain>();
		houseMain.mandrakeDetail = detail;
		house.transform.FindChild("house1").gameObject.AddComponent<house_view>();
		GameObject grid = house.transform.FindChild("house1/grid").gameObject;
		Child(grid, "building", typeof(house_building));
		for (int i = 1; i <= Rows("house", "get", "0"); i++)
		{
			GameObject floor = Child(grid, "floor" + i, typeof(house_building), typeof(house_room));
			for (int r = 1; r <= 2; r++)
			{
				GameObject room = Child(floor, "room" + r, typeof(house_roomimage));
				for (int m = 1; m <= 3; m++) Child(room, "m" + m, typeof(housemandrakechr));
				GameObject btn = floor.GetComponent<house_room>().GroupViewBtn[r - 1];
				btn.transform.parent = room.transform;
				btn.AddComponent<groupviewbtn>();
			}
		}
		house_groupInfo info = Child(house, "detail_ui", typeof(house_groupInfo)).GetComponent<house_groupInfo>();
		houseMain.event_ui = info.gameObject;
		info.mandrake_Name.AddComponent<house_mandrakename>();
		info.illust_icon1.transform.parent = info.transform.FindChild("illust1");
		info.illust_icon1.AddComponent<groupillustbuy>().illustObj = illust;
		info.illust_icon2.transform.parent = info.transform.FindChild("illust2");
		info.illust_icon2.AddComponent<groupillustbuy2>().illustObj = illust;
	}

	/// <summary>Events whose FSM state calls a method or loads a scene, each with the code line that sends it.</summary>
	static readonly Dictionary<string, Action<PlayMakerFSM>> steps = new Dictionary<string, Action<PlayMakerFSM>>
	{
		// app_start.cs:438-466: each panel load sends the event of the next.
		{ "load_friend", f => f.SendMessage("LoadFriendPanel") },
		{ "load_house", f => f.SendMessage("LoadHousePanel") },
		{ "load_option", f => f.SendMessage("LoadOptionPanel") },
		{ "load_mail", f => f.SendMessage("LoadMailPanel") },
		// app_start.cs:466: the last panel is loaded; the FSM loads the title scene.
		{ "install_end", f => Application.LoadLevel(Title) },
		// title_gamestart.cs:574: the login chain is done.
		{ "GameStart", f => f.SendMessage("LoadGameScene") },
		// main_showEventList.cs:15: the story button's FSM opens the story list.
		{ "loading", f => f.SendMessage("ShowListNext") },
		// mainmenu.cs:160: the house area's FSM builds the house.
		{ "view_house", f => f.SendMessage("ViewHouse") },
		// groupviewbtn.cs:21: the room comes forward (z -250, where housemandrakechr.ViewMandrake answers) and the group detail shows, with its three
		// mandrake cells made afresh (groupMandrakeView reads the group in Start).
		{ "view", f => {
			if (f.name != "room1" && f.name != "room2") return;
			f.transform.position = new Vector3(f.transform.position.x, f.transform.position.y, -250);
			GameObject ui = GameObject.Find("detail_ui");
			ui.SetActiveRecursively(true);
			for (int m = 1; m <= 3; m++) { UnityEngine.Object.DestroyImmediate(ui.transform.FindChild("mandrake" + m).gameObject); Child(ui, "mandrake" + m, typeof(groupMandrakeView)); }
			foreach (Transform c in f.transform) c.SendMessage("SetGroupData", null, SendMessageOptions.DontRequireReceiver);
		} },
		// mandrakehousemain.cs:123: the group closes: the room goes back into its floor and its group button can drag again.
		// mainmenu.cs:69/:79: leaving the area closes the shop and options windows (each visit clones them anew).
		{ "close", f => {
			if (f.name == "shopPanel(Clone)" || f.name == "optionWindow(Clone)") UnityEngine.Object.Destroy(f.gameObject);
			if (f.name != "room1" && f.name != "room2") return;
			f.transform.localPosition = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y, 0);
			foreach (Transform c in f.transform) c.SendMessage("ResetDragPanel", null, SendMessageOptions.DontRequireReceiver);
		} },
		// shopmain.cs:466: the shop's close button leaves the shop for the garden (mainmenu.touchMain closes the shop).
		// bug_ladybug.cs:24/:127: the ladybug did not land, or was caught: its timer goes on.
		{ "hide", f => { if (f.name == "shopPanel(Clone)") GameObject.Find("main_btn").SendMessage("touchMain"); else LadybugTimer(f); } },
		{ "back", LadybugTimer },
		// illustscene.cs:66: the viewer's FSM saves the screen.
		{ "screenshot", f => f.SendMessage("ScreenSave") },
		// flowergrowcomplete.cs:101/:128: the info window closes (CloseWindow); shop_detail.cs:165/:250, wild_detail.cs:41/:119/:235, wild_helplist.cs:106,
		// wild_poticons.cs:69, wild_aboutbonus.cs:11, get_mandrake_fx_close.cs:20: the other cloned windows go; wild_panel.cs:529/:643: the wild panel's own info window hides.
		{ "closeWin", f => {
			f.gameObject.SendMessage("CloseWindow", SendMessageOptions.DontRequireReceiver);
			if (f.name == "myInfoWin") f.gameObject.SetActiveRecursively(false);
			else if (f.name.EndsWith("(Clone)")) UnityEngine.Object.Destroy(f.gameObject);
		} },
		// flowergrowcomplete.cs:351 (watered) and :198 (grown with stars): the flower in "sel_mand" shows its new time, the window closes.
		{ "water", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; m.SendMessage("WaterFx"); m.SendMessage("LoadFlower"); f.SendMessage("CloseWindow"); } },
		{ "use", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; if (m != null) { m.SendMessage("LoadFlower"); f.SendMessage("CloseWindow"); } else PotUsed(f); } },
		// flowergrowcomplete.cs:375: the seed list opens and loads the seeds of the pot in "select_attr".
		{ "showWin", f => { if (f.FsmVariables.GetFsmGameObject("flowerInfoPanel").Value != null) f.SendMessage("LoadSeedItem", f.FsmVariables.GetFsmInt("select_attr").Value); } },
		// setseedinvenBtn.cs:58/:65: the confirm (text 29/30) answered yes: the flower in "sel_mand" plants seed "shopItemID", bought or from the bag.
		{ "buySeed", f => f.FsmVariables.GetFsmGameObject("sel_mand").Value.SendMessage("SeedFlowerBuy", f.FsmVariables.GetFsmInt("shopItemID").Value) },
		{ "install", f => f.FsmVariables.GetFsmGameObject("sel_mand").Value.SendMessage("SeedFlowerItem", f.FsmVariables.GetFsmInt("shopItemID").Value) },
		// flower_seed.cs:137: planted: the flower shows its new plant, the list and the info window close.
		{ "seedcomplete", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; m.SendMessage("SeedFx"); m.SendMessage("LoadFlower"); f.SendMessage("SeedEnd"); } },
		// potUpgradebtn.cs:51 (collect all: each flower marked in check1..4 is harvested) and daily_reward_main.cs:54 (today's cell ticked: the window takes the reward).
		{ "get", f => {
			if (f.FsmVariables.GetFsmGameObject("flower1").Value == null) { f.transform.root.gameObject.SendMessage("SetDailyReward"); return; }
			for (int i = 1; i <= 4; i++) if (f.FsmVariables.GetFsmInt("check" + i).Value == 1) f.FsmVariables.GetFsmGameObject("flower" + i).Value.SendMessage("GetMandrakeAll");
		} },
		// wild_main.cs:35: a wild mandrake is found; the find effect ends by calling MoveWildScene.
		{ "wildget", f => f.SendMessage("MoveWildScene") },
		// wild_main.cs:165: the find is saved; the effect shows it and ends by calling closeFx.
		{ "set_ok", f => { if (f.name == "wildFxPanel") GameObject.Find("wildmain").SendMessage("closeFx"); } },
		// title_notice.cs:37/:53: the notice window closes; wild_panel.cs:408: the wild panel's month-seed pass notice hides when the pass runs out.
		{ "CloseWin", f => { if (f.name == "notice_panel") UnityEngine.Object.Destroy(f.transform.parent.gameObject); else if (f.name == "shop_month_seed") f.gameObject.SetActiveRecursively(false); } },
		// tutorial_scene.cs:178 (TargetFlower), :195 (TargetFlower), :202 (UI_BuyPotWin), :214 (main), :131 (tutoAlert3):
		// when its part of a step is done, the object's FSM opens the next step's talk window (3, 4, 5, 6, 7).
		{ "complete", f => Tutorial(3) },
		// eventScene.cs:108: the story's start page opens the first page; bug_ladybug.cs:39: the ladybug has landed and can be caught;
		// wild_helpresult.cs:6 / wild_main.cs:101: the help result window / the find effect closes.
		{ "next", f => {
			if (f.name == "startPage") f.transform.parent.SendMessage("ShowEventContent");
			else if (f.name == "ladybug") f.SendMessage("ShowSpider");
			else if (f.name == "help_result_panel(Clone)") UnityEngine.Object.Destroy(f.gameObject);
			else if (f.name == "wildFxPanel") f.gameObject.SetActiveRecursively(false);
			else Tutorial(f.name == "TargetFlower" ? 4 : f.name == "UI_BuyPotWin" ? 5 : 6);
		} },
		// wild_panel.cs:534: the harvest or run-away effect window closes.
		{ "kill", f => { if (f.name == "Fx_mandrake") UnityEngine.Object.Destroy(f.transform.parent.gameObject); } },
		// friendrequestmain.cs:193/:223: a request was answered: the window's rows and counts clear before the list is asked again (rows left show again).
		{ "reset", f => {
			if (f.name != "RequestFriendScene(Clone)") return;
			friendrequestmain r = f.GetComponent<friendrequestmain>();
			foreach (Transform row in r.ListWin.transform) row.gameObject.SetActiveRecursively(false);
			foreach (GameObject l in new[] { r.requestCountObj, r.friendCountObj }) l.GetComponent<UISysFontLabel>().Text = "";
		} },
		// get_mandrake_fx.cs:36: the effect bundle is loaded; the lottery's win is shown. ingame.cs:460: the "you got" popup is shown, then goes.
		{ "start", f => {
			if (f.name == "tutoAlert3(Clone)") Tutorial(7);
			else if (f.name == "Get_Fx(Clone)") f.SendMessage("ShowFx");
			else if (f.name == "GetMailAlert(Clone)") f.StartCoroutine(After(2, () => UnityEngine.Object.Destroy(f.gameObject)));
		} },
		// friendinfo.cs:108 / :111: the FSM opens the avatar / illustration picker, which fills its icons.
		{ "ShowIconAvata", f => f.GetComponentInChildren<friendinfo_setavata_list>().SendMessage("StartIconShow") },
		{ "ShowIconIllust", f => f.GetComponentInChildren<friendinfo_setavata_illust>().SendMessage("StartIconShow") },
		// shopmain.cs:454-455: the confirm window holds the shop slot in "itemSlot"; its yes button ("confirm") buys it (shopmain.ConfirmItem) and it closes.
		{ "confirm", f => {
			GameObject slot = f.FsmVariables.GetFsmGameObject("itemSlot").Value;
			if (slot != null) { GameObject.Find("shopPanel(Clone)").GetComponent<shopmain>().ConfirmItem(slot); UnityEngine.Object.Destroy(f.gameObject); }
		} },
	};

	static IEnumerator EveryMinute(GameObject go, string method)
	{
		while (true) { yield return new WaitForSeconds(60); go.SendMessage(method); }
	}

	static IEnumerator After(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	static void LadybugTimer(PlayMakerFSM f)
	{
		if (f.name == "ladybug") f.StartCoroutine(After(10, () => f.SendMessage("SetPos")));
	}

	static void Tutorial(int step)
	{
		if (Engine.LoadedLevel == "tutorial") GameObject.Find("main").GetComponent<tutorial_scene>().ShowTutoWin(step);
	}

	// potbuybtn.cs:136 / potupgradeconfirm.cs:411: the pot in "pot" is bought or upgraded: it shows its level (its buy sign "pot_post" goes), the window closes.
	static void PotUsed(PlayMakerFSM f)
	{
		GameObject pt = f.FsmVariables.GetFsmGameObject("pot").Value;
		if (pt == null) return;
		GameObject post = f.FsmVariables.GetFsmGameObject("pot_post").Value;
		if (post != null) { UnityEngine.Object.Destroy(post); pt.SendMessage("potBuyFx"); } else pt.SendMessage("potUpgradeFx");
		pt.SendMessage("LoadPot");
		UnityEngine.Object.Destroy(f.gameObject);
	}

	public static void OnEvent(PlayMakerFSM fsm, string eventName)
	{
		Action<PlayMakerFSM> step;
		if (steps.TryGetValue(eventName, out step)) Engine.Later(() => step(fsm));
	}
}
