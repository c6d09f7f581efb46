// The player's two tables: the scenes (root objects and scripts that start each scene the code loads, and what a scene sets) and the PlayMaker steps (events whose FSM state continues a job by calling a method).
using System;
using System.Collections.Generic;
using UnityEngine;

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
				Root("Facebook_Login", typeof(title_fblogin)).GetComponent<title_fblogin>().mainPanel = title;
				Root("Facebook_Result", typeof(Handler_Facebook_title));
				break;
			case "tutorial":
				Root("soundControl", typeof(soundControl));
				Root("main", typeof(tutorial_scene), typeof(PlayMakerFSM));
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
				// The daily reward window's grid holds the seven day cells (daily_reward_main.cs:18).
				GameObject days = game.DailyRewardWindow.AddComponent<daily_reward_main>().grid;
				for (int i = 1; i <= 7; i++) new GameObject("day" + i).transform.parent = days.transform;
				main.AddComponent<ini_main>();
				main.AddComponent<main_reduceflowertime>();
				Root("main_btn", typeof(mainmenu));
				Root("bottom_UI", typeof(mainmenu_bottomUI));
				Root("wildmain", typeof(wild_main));
				Root("weather", typeof(main_weather));
				Root("wild_btn", typeof(main_wild_btn));
				Root("RainBtn", typeof(main_rainSystem));
				Root("HeartLight", typeof(main_heartLight));
				Root("EscMenu", typeof(android_backkey));
				BuildShopMail();
				break;
		}
	}

	/// <summary>The shop, mail, achievement and help prefabs (issue 10): their scripts and the slots and rows they fill.</summary>
	static void BuildShopMail()
	{
		// shopPanel (app_start.cs:429, mainmenu.ViewShop): billing and the ad wall answer it by name (PurchaseResult, result_AdPopcorn).
		GameObject panel = Memory.Instance.ShopPanel;
		shopmain shop = panel.GetComponent<shopmain>();
		foreach (Type t in new[] { typeof(PlayMakerFSM), typeof(PurchaseResult), typeof(result_AdPopcorn) }) panel.GetComponent(t);
		// shopItemList.cs:14, shop_monthseedslot.cs:10: a slot's shopmain is four parents up; month-seed grid child 0 is the get-mandrake slot.
		shop.bankItemList = panel.transform.FindChild("panel/itemList/grid").gameObject;
		for (int i = 0; i < 6; i++) shop.bankItemList.transform.FindChild("item" + i).gameObject.GetComponent<shopItemList>();
		Transform seedGrid = shop.list_panel_2.transform.FindChild("itemList/grid");
		for (int i = 0; i < 3; i++) { GameObject slot = seedGrid.FindChild(i.ToString()).gameObject; if (i > 0) slot.GetComponent<shop_monthseedslot>(); }
		// shopcatemenu.cs:69: the tabs are indexed by shopCate 0..5 (mainmenu.touchShop opens tab 5).
		shopcatemenu cate = shop.CateMenu.GetComponent<shopcatemenu>();
		cate.CetaMenu = new GameObject[6];
		for (int i = 0; i < 6; i++) cate.CetaMenu[i] = cate.Grid.transform.FindChild("tab" + i).gameObject;
		// shopmain.BuyItem's confirm window (its yes button: confirmBtn.PressConfirm) and ShowSeedDetail's panel with 3 normal and 3 rare cells.
		shop.confirmWin.GetComponent<PlayMakerFSM>();
		shop.confirmWin.GetComponent<confirmBtn>();
		shop_detail detail = shop.seedDetailPanel.GetComponent<shop_detail>();
		detail.GetComponent<PlayMakerFSM>();
		for (int i = 0; i < 3; i++) { detail.mlist_normal.transform.FindChild("m" + i); detail.mlist_rare.transform.FindChild("m" + i); }
		// The mail panel (app_start.cs:459, mainmenu.ShowMailPanel; and the options window's): a row (mail_list) per mail of a page.
		optionmain option = Memory.Instance.optionPanel.GetComponent<optionmain>();
		option.GetComponent<PlayMakerFSM>();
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

	/// <summary>Events whose FSM state calls a method or loads a scene, each with the code line that sends it.</summary>
	static readonly Dictionary<string, Action<PlayMakerFSM>> steps = new Dictionary<string, Action<PlayMakerFSM>>
	{
		// app_start.cs:432-461: each panel load sends the event of the next.
		{ "load_friend", f => f.SendMessage("LoadFriendPanel") },
		{ "load_house", f => f.SendMessage("LoadHousePanel") },
		{ "load_option", f => f.SendMessage("LoadOptionPanel") },
		{ "load_mail", f => f.SendMessage("LoadMailPanel") },
		// app_start.cs:459: the last panel is loaded; the FSM loads the title scene.
		{ "install_end", f => Application.LoadLevel(Title) },
		// title_gamestart.cs:563: the login chain is done.
		{ "GameStart", f => f.SendMessage("LoadGameScene") },
		// flowergrowcomplete.cs:101/:128: the info window closes.
		{ "closeWin", f => f.gameObject.SendMessage("CloseWindow", SendMessageOptions.DontRequireReceiver) },
		// flowergrowcomplete.cs:352 (watered) and :198 (grown with stars): the flower in "sel_mand" shows its new time, the window closes.
		{ "water", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; m.SendMessage("WaterFx"); m.SendMessage("LoadFlower"); f.SendMessage("CloseWindow"); } },
		{ "use", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; if (m != null) { m.SendMessage("LoadFlower"); f.SendMessage("CloseWindow"); } } },
		// flowergrowcomplete.cs:376: the seed list opens and loads the seeds of the pot in "select_attr".
		{ "showWin", f => { if (f.FsmVariables.GetFsmGameObject("flowerInfoPanel").Value != null) f.SendMessage("LoadSeedItem", f.FsmVariables.GetFsmInt("select_attr").Value); } },
		// setseedinvenBtn.cs:58/:65: the confirm (text 29/30) answered yes: the flower in "sel_mand" plants seed "shopItemID", bought or from the bag.
		{ "buySeed", f => f.FsmVariables.GetFsmGameObject("sel_mand").Value.SendMessage("SeedFlowerBuy", f.FsmVariables.GetFsmInt("shopItemID").Value) },
		{ "install", f => f.FsmVariables.GetFsmGameObject("sel_mand").Value.SendMessage("SeedFlowerItem", f.FsmVariables.GetFsmInt("shopItemID").Value) },
		// flower_seed.cs:137: planted: the flower shows its new plant, the list and the info window close.
		{ "seedcomplete", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; m.SendMessage("SeedFx"); m.SendMessage("LoadFlower"); f.SendMessage("SeedEnd"); } },
		// potUpgradebtn.cs:51 (collect all: each flower marked in check1..4 is harvested) and daily_reward_main.cs:53 (today's cell ticked: the window takes the reward).
		{ "get", f => {
			if (f.FsmVariables.GetFsmGameObject("flower1").Value == null) { f.transform.root.gameObject.SendMessage("SetDailyReward"); return; }
			for (int i = 1; i <= 4; i++) if (f.FsmVariables.GetFsmInt("check" + i).Value == 1) f.FsmVariables.GetFsmGameObject("flower" + i).Value.SendMessage("GetMandrakeAll");
		} },
		// shopmain.cs:455-456: the confirm window holds the shop slot in "itemSlot"; its yes button ("confirm") buys it (shopmain.ConfirmItem) and it closes.
		{ "confirm", f => {
			GameObject slot = f.FsmVariables.GetFsmGameObject("itemSlot").Value;
			if (slot != null) { GameObject.Find("shopPanel(Clone)").GetComponent<shopmain>().ConfirmItem(slot); UnityEngine.Object.Destroy(f.gameObject); }
		} },
	};

	public static void OnEvent(PlayMakerFSM fsm, string eventName)
	{
		Action<PlayMakerFSM> step;
		if (steps.TryGetValue(eventName, out step)) Engine.Later(() => step(fsm));
	}
}
