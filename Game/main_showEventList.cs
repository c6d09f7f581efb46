/*
 * Shows the story panel's message on start. ShowList plays a touch sound, hides the message, shows
 * the connecting indicator and sends "loading" to its PlayMaker FSM. ShowListNext creates and
 * fills the story window, moves the heart gauge and hides that indicator; until it runs, the
 * indicator stays up.
 */
using UnityEngine;

public class main_showEventList : MonoBehaviour {
	public GameObject	storyList;
	// Use this for initialization
	void Start () {
		transform.parent.gameObject.GetComponent<main_storyPanel>().ShowMSG();
	}
	
	void ShowList() {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		transform.parent.gameObject.GetComponent<main_storyPanel>().HideMSG();
		GameObject.Find("main").GetComponent<ingame>().ShowConnectionSever();
		
		GetComponent<PlayMakerFSM>().Fsm.Event("loading");
	}
	void ShowListNext() {
		GameObject story_win	=	Instantiate(storyList, new Vector3(1120f, 480f, -250), Quaternion.identity) as GameObject;
		story_win.GetComponent<story_listWin>().ShowList();
		GameObject.Find("HeartGagePanel").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("move");
		
		GameObject.Find("main").GetComponent<ingame>().HideConnectionSever();
	}
}
