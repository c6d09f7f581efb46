/*
 * Sends confirm to this object's FSM, either from a tk2d button-down hooked in Start when tk2dBtn
 * is set, or through PressConfirm.
 */
using UnityEngine;

public class confirmBtn : MonoBehaviour {
	public bool tk2dBtn;
	// Use this for initialization
	void Start () {
		if(tk2dBtn)
		{
		GetComponent<tk2dButton>().ButtonDownEvent += PressBtn;
		}
	}
		
	void PressBtn ( tk2dButton source ) {
		GetComponent<PlayMakerFSM>().Fsm.Event("confirm");
	}
	void PressConfirm ()
	{
		GetComponent<PlayMakerFSM>().Fsm.Event("confirm");
	}
}
