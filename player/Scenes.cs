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
					// potupgradeconfirm.cs:116: the upgrade window's list has a slot per flowerInfo row of a pot.
					GameObject mList = potObj.GetComponent<potUpgradebtn>().upgradePanel.AddComponent<potupgradeconfirm>().mList;
					for (int i = 0; i < OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("flowerInfo", "pot", "1").Count; i++) new GameObject("icon" + i).transform.parent = mList.transform;
					// pot.cs:92 clones the buy sign of a pot not bought yet (named per pot, so each locked pot's sign can be touched); no flower is ready yet (pot.cs:126).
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
				// The daily reward window's grid holds the seven day cells (daily_reward_main.cs:18).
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
				// The rain gift's popup (congratulation_close.AcceptRain), a ladybug (bug_ladybug, BugType 1) and the story button (main_showEventList under main_storyPanel).
				Root("congratulation", typeof(congratulation_close), typeof(PlayMakerFSM));
				Root("ladybug", typeof(bug_ladybug), typeof(PlayMakerFSM)).GetComponent<bug_ladybug>().BugType = 1;
				GameObject story = Root("storyPanel", typeof(main_storyPanel));
				new GameObject("storyBtn").transform.parent = story.transform;
				story.transform.FindChild("storyBtn").gameObject.AddComponent<main_showEventList>();
				Root("EscMenu", typeof(android_backkey));
				break;
		}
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
		{ "use", f => { GameObject m = f.FsmVariables.GetFsmGameObject("sel_mand").Value; if (m != null) { m.SendMessage("LoadFlower"); f.SendMessage("CloseWindow"); } else PotUsed(f); } },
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
		// bug_ladybug.cs:38: the ladybug has landed and can be caught.
		{ "next", f => { if (f.name == "ladybug") f.SendMessage("ShowSpider"); } },
		// get_mandrake_fx.cs:36: the effect bundle is loaded; the lottery's win is shown.
		{ "start", f => { if (f.name == "Get_Fx(Clone)") f.SendMessage("ShowFx"); } },
		// Mainmenu.cs:161: the house area is chosen; the FSM opens the house.
		{ "view_house", f => f.SendMessage("ViewHouse") },
		// main.cs:571: the story list is loading.
		{ "loading", f => f.SendMessage("ShowListNext") },
	};

	// potbuybtn.cs:136 / potupgradeconfirm.cs:413: the pot in "pot" is bought or upgraded: it shows its level (its buy sign "pot_post" goes), the window closes.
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
