/*
 * Forwards the close action as a "next" event to this object's state machine.
 */
using UnityEngine;

public class wild_helpresult : MonoBehaviour {
	
	void CloseResult(){
		this.GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
}
