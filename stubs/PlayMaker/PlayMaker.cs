// Stand-in for the PlayMaker plug-in: an FSM records the events sent to it and holds its named variables; the player's step table (EventHook) continues a job where a state would call a method.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	/// <summary>Called for each event sent to any FSM; the player installs its table of PlayMaker steps here.</summary>
	public static Action<PlayMakerFSM, string> EventHook;
	public string FsmName = "FSM";
	Fsm fsm;

	/// <summary>Made on first use; a copy (Instantiate) gets its own, as a copied component is its own.</summary>
	public Fsm Fsm { get { return fsm != null && fsm.Owner == this ? fsm : (fsm = new Fsm { Owner = this }); } }
	public FsmVariables FsmVariables { get { return Fsm.Variables; } }
	public void SendEvent(string eventName) { Fsm.Event(eventName); }
}

public class Fsm
{
	public PlayMakerFSM Owner;
	public readonly FsmVariables Variables = new FsmVariables();
	/// <summary>Every event sent, in order, for a run to read.</summary>
	public readonly List<string> Events = new List<string>();

	public void Event(string eventName)
	{
		Events.Add(eventName);
		if (PlayMakerFSM.EventHook != null) PlayMakerFSM.EventHook(Owner, eventName);
	}
}

public class FsmVariables
{
	readonly Dictionary<string, object> vars = new Dictionary<string, object>();
	T Get<T>(string name) where T : new()
	{
		object v;
		if (!vars.TryGetValue(name, out v)) vars[name] = v = new T();
		return (T)v;
	}
	public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
	public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
	public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
	public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
	public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }
	public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
}

public class FsmBool { public bool Value; }
public class FsmInt { public int Value; }
public class FsmFloat { public float Value; }
public class FsmString { public string Value; }
public class FsmVector3 { public Vector3 Value; }
public class FsmGameObject { public GameObject Value; }
