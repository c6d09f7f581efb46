/*
 * Plays the touch sound, unloads main's mandrake effects, sets toScene to main and loads the
 * update scene asynchronously.
 */
using UnityEngine;

public class go_update : MonoBehaviour {
	void GoUpdate () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().UnloadMandrakeFx();
		Memory.Instance.toScene = "main";
		Application.LoadLevelAsync("update");
	}
}
