/*
 * Drives Facebook login on the title screen. Start attaches the thread, initializes the plugin
 * with the callback names, and removes this object when Memory.Instance.facebookCheck is already
 * set. The touchfacebook flag blocks repeat login or logout requests until ResultFacebook clears
 * it. That result is either "LoginFailed", "Logout", or a '?'-separated string whose fields 1 and
 * 2 go to LoadDataFacebook.
 */
using UnityEngine;

public class title_fblogin : MonoBehaviour {

	public GameObject mainPanel;
	public GameObject FacebookAlert;
	public GameObject LoginSelectTitle;
	
	private bool touchfacebook;
	
	void Start () {
		touchfacebook = false;
		// Attaches the current thread to the Java VM before the plugin is called.
		AndroidJNI.AttachCurrentThread();  
		lib_Facebook.Initialize("Facebook_Result", "EventHandler_Facebook");
		if(Memory.Instance.facebookCheck){
			Destroy(this.gameObject);
		}
	}

	public void Facebook_Login(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		FacebookAlert.GetComponent<PlayMakerFSM>().Fsm.Event("show");

	}

	private void Show_Login(){		
		GameObject.Find("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Hide");
		
		GameObject myWin = Instantiate(LoginSelectTitle,new Vector3(320,480,-300),Quaternion.identity) as GameObject;
		// The new window receives mainPanel before its ShowWin event fires.
		myWin.GetComponent<login_select_title>().mainPanel = mainPanel;
		myWin.GetComponent<PlayMakerFSM>().Fsm.Event("ShowWin");
	}

	private void CloseWin(){
		GameObject.Find("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		FacebookAlert.GetComponent<PlayMakerFSM>().Fsm.Event("hide");
	}

	private void AgreeFacebook(){
		// The guard is released only in ResultFacebook, so a login that never reports back leaves
		// later taps ignored.
		if(!touchfacebook){
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			//登入FB前先Show等待畫面
			mainPanel.GetComponent<title_main>().ShowConnectionSever();
			lib_Facebook.Login();
			touchfacebook = true;
		}

	}

	private void ResultFacebook(string result){
		touchfacebook = false;
		if(result == "LoginFailed"){
			GameObject.Find ("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
			mainPanel.GetComponent<title_main>().HideConnectionSever();
			mainPanel.GetComponent<title_main>().Alert(196);
		}else if(result == "Logout"){
			GameObject.Find ("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
			// CloseWin also plays the cancel sound and sends Show to GameStart_User again.
			CloseWin();
			mainPanel.GetComponent<title_main>().HideConnectionSever();
			mainPanel.GetComponent<title_main>().Alert(195);
		}else{
			char[] delimiter = new[]{'?'};
			// For example, "a?b?c" gives fbuser[1] "b" and fbuser[2] "c"; a result with fewer than
			// three fields throws on the next call.
			string[] fbuser = result.Split(delimiter);
			//判斷資料庫是否有該筆UDID並判斷FBID有無變更
			CloseWin();
			mainPanel.GetComponent<title_gamestart>().LoadDataFacebook(fbuser[1],fbuser[2],1,null);
		}
	}

	private void Facebook_Logout(){
		if(!touchfacebook){
			lib_Facebook.Logout();
			touchfacebook = true;
		}
	}
}
