// The Unity player's part: sets the server URLs and the data folder, loads the first scene, runs frames, and acts as the touch screen for typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Player
{
	/// <summary>Frames run after each command, so that what a tap started can go on.</summary>
	public const int FramesPerCommand = 10;

	/// <summary>A clean start of the player against a server and a data folder.</summary>
	public static void Start(string serverUrl, string dataDir)
	{
		Engine.Reset();
		Memory.Reset();
		Engine.DataPath = dataDir;
		Directory.CreateDirectory(dataDir);
		Memory.Instance.serverUrl = serverUrl;
		Memory.Instance.serverUrl_Resource = serverUrl;
		Engine.SceneBuilder = Scenes.Build;
		PlayMakerFSM.EventHook = Scenes.OnEvent;
		Application.LoadLevel("0_logo");
		Engine.Frame();
	}

	/// <summary>A button's message to an object (a/b names a child); the argument is converted to the receiver's parameter type (a GameObject parameter gets the object the argument names, as NGUI's UIButtonMessage passes its button).</summary>
	public static void Tap(string objectName, string method, string arg = null)
	{
		GameObject go = Engine.FindByName(objectName);
		if (go == null) { Debug.Log("no object " + objectName); return; }
		object value = arg;
		if (arg != null)
			foreach (Component c in go.GetComponents())
			{
				MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
				if (m != null) { Type pt = m.GetParameters()[0].ParameterType; value = pt == typeof(GameObject) ? Engine.FindByName(arg) : Convert.ChangeType(arg, pt); break; }
			}
		go.SendMessage(method, value);
	}

	/// <summary>A key held for one frame (Escape is the Android back key).</summary>
	public static void Key(string name)
	{
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
		Input.heldKeys.Add(key);
		Engine.Frame();
		Input.heldKeys.Remove(key);
	}

	/// <summary>The object's subtree with its labels, sprites, sliders and the last event of its FSM.</summary>
	public static string Show(string objectName)
	{
		GameObject go = Engine.FindByName(objectName);
		if (go == null) return "no object " + objectName + "\n";
		StringBuilder sb = new StringBuilder();
		Show(go, 0, sb);
		return sb.ToString();
	}

	static void Show(GameObject go, int depth, StringBuilder sb)
	{
		sb.Append(new string(' ', depth * 2)).Append(go.name);
		if (!go.active) sb.Append(" (inactive)");
		foreach (Component c in go.GetComponents())
		{
			if (c is UILabel l) sb.Append(" label=\"").Append(l.text).Append('"');
			else if (c is UISysFontLabel f) sb.Append(" text=\"").Append(f.Text).Append('"');
			else if (c is tk2dTextMesh t) sb.Append(" text=\"").Append(t.text).Append('"');
			else if (c is UISprite s) sb.Append(" sprite=").Append(s.spriteName);
			else if (c is tk2dBaseSprite k) sb.Append(" sprite=").Append(k.CurrentSpriteName);
			else if (c is UISlider sl) sb.Append(" slider=").Append(sl.sliderValue);
			else if (c is PlayMakerFSM m && m.Fsm.Events.Count > 0) sb.Append(" fsm=").Append(m.Fsm.Events[m.Fsm.Events.Count - 1]);
		}
		sb.Append('\n');
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
	}

	public static void Main(string[] args)
	{
		string server = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
		string data = args.Length > 1 ? args[1] : Engine.DataPath;
		Start(server, data);
		Engine.Frames(FramesPerCommand);
		Console.WriteLine("ready: tap OBJECT METHOD [ARG] | key NAME | frames N | show OBJECT | quit");
		string line;
		while ((line = Console.ReadLine()) != null && !Application.QuitRequested)
		{
			string[] p = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) continue;
			switch (p[0])
			{
				case "tap":
					if (p.Length < 3) { Console.WriteLine("tap OBJECT METHOD [ARG]"); continue; }
					Tap(p[1], p[2], p.Length > 3 ? p[3] : null);
					Engine.Frames(FramesPerCommand);
					break;
				case "key":
					if (p.Length < 2) { Console.WriteLine("key NAME"); continue; }
					Key(p[1]);
					Engine.Frames(FramesPerCommand);
					break;
				case "frames": Engine.Frames(p.Length > 1 ? int.Parse(p[1]) : 1); break;
				case "show": Console.Write(Show(p.Length > 1 ? p[1] : "")); break;
				case "quit": return;
				default: Console.WriteLine("unknown command " + p[0]); break;
			}
			Console.WriteLine("scene " + Engine.LoadedLevel);
		}
	}
}
