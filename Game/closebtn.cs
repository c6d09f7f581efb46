/*
 * Plays the cancel sound and sends closeWin to this object's PlayMaker FSM. When NGUI is unset,
 * Start subscribes to the tk2d button press; otherwise CloseTouchNGUI is the entry point.
 */
using UnityEngine;

public class closebtn : MonoBehaviour {
	public bool NGUI;
	
	// Use this for initialization
	void Start () {
		if(!NGUI)
		{
			GetComponent<tk2dButton>().ButtonPressedEvent += CloseTouch;
		}
	}
	
	void CloseTouch (tk2dButton source) {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
	}
	
	void CloseTouchNGUI() {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
	}
}
