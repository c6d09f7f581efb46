/*
 * Runs the nickname popup. Typing stores the name and echoes it to a label. Confirming with a
 * non-empty name gives it to title_gamestart and requests a new UUID, while an empty name raises
 * alert 189. Closing plays the cancel sound and hides the popup through its FSM.
 */
using UnityEngine;

public class titl_nickname : MonoBehaviour {

	public GameObject mainPanel;
	public GameObject nicknameObj;

	private string inputnickname;

	private void CloseNickName(){
		GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("hide");
	}
	private void ConfirmNickName(){
		GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		if(!string.IsNullOrEmpty(inputnickname)){
			title_gamestart setData = mainPanel.gameObject.GetComponent<title_gamestart>();
			// The name is stored on title_gamestart before GetNewUUID is called on the next line,
			// so the value is already in place when that call runs.
			setData.inputnickname = inputnickname;
			// connect to our server and get new UUID
			setData.GetNewUUID ();
			GetComponent<PlayMakerFSM>().Fsm.Event("hide");
		}else{
			// The popup is hidden only on the success branch, so an empty name leaves it open for
			// another try.
			mainPanel.gameObject.GetComponent<title_main>().Alert(189);
		}
	}
	private void TypeNickName(string nickname){
		inputnickname = nickname;
		nicknameObj.GetComponent<UISysFontLabel>().Text = inputnickname;
	} 
}
