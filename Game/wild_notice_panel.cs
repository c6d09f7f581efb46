using UnityEngine;

public class wild_notice_panel : MonoBehaviour {
	
	private void ShowNotice(){
		GetComponent<PlayMakerFSM>().Fsm.Event("Show");
	}
	
	/// <summary>
	/// Saves the notice value with ES2 before closing, so it persists under SavePath.
	/// </summary>
	private void CloseWin(){
		ES2.Save (Memory.Instance.month_event_notice, Memory.Instance.SavePath + "month_event_notice");
		GetComponent<PlayMakerFSM>().Fsm.Event("CloseWin");
	}
}
