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
				}
				GameObject main = Root("main", typeof(PlayMakerFSM));
				main.AddComponent<ingame>().flowers = flowers;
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
				// The friends prefab (app_start.cs:438): own card "0" and 30 friend cards in friendlist/grid (friendsmain.cs:141,187),
				// its windows under the names their code finds (friend_delete.cs:50, friendinfo_setavata_icon.cs:58), the delete
				// window's 30 rows, and the avatar and illustration pickers (one icon a table row) that friendinfo's FSM opens.
				friendsmain fm = Memory.Instance.friendPanel.GetComponent<friendsmain>();
				fm.DelPanel.name = "FriendDelPanel";
				fm.EditInfoScene.name = "FriendInfoEdit";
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
		// friendinfo.cs:107 / :110: the FSM opens the avatar / illustration picker, which fills its icons.
		{ "ShowIconAvata", f => f.GetComponentInChildren<friendinfo_setavata_list>().SendMessage("StartIconShow") },
		{ "ShowIconIllust", f => f.GetComponentInChildren<friendinfo_setavata_illust>().SendMessage("StartIconShow") },
	};

	public static void OnEvent(PlayMakerFSM fsm, string eventName)
	{
		Action<PlayMakerFSM> step;
		if (steps.TryGetValue(eventName, out step)) Engine.Later(() => step(fsm));
	}
}
