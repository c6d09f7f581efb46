/*
 * Plays the touch sound and sends ok to this object's PlayMaker FSM. The trigger is the tk2d
 * button press hooked in Start when NGUI is unset, or TouchOk otherwise.
 */
using UnityEngine;

public class okbtn : MonoBehaviour {
	public bool NGUI;
	// Use this for initialization
		void Start () {
		if(!NGUI)
		{
		GetComponent<tk2dButton>().ButtonPressedEvent += TouchBtn;
		}
	}
	
	void TouchBtn (tk2dButton source) {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("ok");
	}
	
	void TouchOk () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("ok");
	}
}
