/*
 * Opens the message window through its FSM only when the story count is zero or less; hiding sends
 * "next".
 */
using UnityEngine;

public class main_storyPanel : MonoBehaviour {
	public GameObject	msgWin;
	
	public void ShowMSG() {
		if(msystem.GetStoryCount()<=0) {
			msgWin.GetComponent<PlayMakerFSM>().Fsm.Event("view");
		}
	}
	
	public void HideMSG() {
		msgWin.GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
}
