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
				// save_playtime.SaveTime: the play-time sync, on the main object (its FSM calls it).
				main.AddComponent<save_playtime>();
				// Mainmenu.cs:55: the content-update popup's button (go_update.GoUpdate).
				GameObject.Find("main_btn").GetComponent<mainmenu>().ContentVer.AddComponent<go_update>();
				// optionWindow (app_start.cs:452, opened by mainmenu.touchOption): its scripts and the panels its buttons open.
				optionmain option = Memory.Instance.optionPanel.GetComponent<optionmain>();
				option.GetComponent<PlayMakerFSM>();
				option.book_mandrake_Panel.GetComponent<book_listWin>().ListType = "mandrake";
				option.book_story_Panel.GetComponent<book_listWin>().ListType = "story";
				option.book_illust_Panel.GetComponent<book_listWin>().ListType = "illust";
				option.mail_Panel.GetComponent<mail_main>();
				option.achieve_Panel.GetComponent<achieve_main>();
				// ingame.Alert's window closes itself (alertWin.CloseWin).
				main.GetComponent<ingame>().alertWinFlower.GetComponent<alertWin>();
				// lib_Facebook.Login: the activity answers to Facebook_Result (Handler_Facebook_ingame -> optionmain.ResultFacebook).
				Root("Facebook_Result", typeof(Handler_Facebook_ingame));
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
		// tutorial_scene.cs:178 (TargetFlower), :195 (TargetFlower), :202 (UI_BuyPotWin), :214 (main), :131 (tutoAlert3):
		// when its part of a step is done, the object's FSM opens the next step's talk window (3, 4, 5, 6, 7).
		{ "complete", f => Tutorial(3) },
		{ "next", f => Tutorial(f.name == "TargetFlower" ? 4 : f.name == "UI_BuyPotWin" ? 5 : 6) },
		{ "start", f => Tutorial(7) },
	};

	static void Tutorial(int step)
	{
		if (Engine.LoadedLevel == "tutorial") GameObject.Find("main").GetComponent<tutorial_scene>().ShowTutoWin(step);
	}

	public static void OnEvent(PlayMakerFSM fsm, string eventName)
	{
		Action<PlayMakerFSM> step;
		if (steps.TryGetValue(eventName, out step)) Engine.Later(() => step(fsm));
	}
}
