/*
 * Controls the title screen UI and the shared popups that title_gamestart drives. Awake loads the
 * saved sound and push settings, shows the notice unless it was dismissed today, and writes the
 * version label. Start loads local user data and asks the FSM to show the login button. One
 * connectServer object serves both the connection and the download-progress messages. It is shown
 * by moving it on screen and hidden by moving it off screen, so both Hide methods undo either
 * Show.
 */
using UnityEngine;

public class title_main : MonoBehaviour {
	
	public GameObject alertWindow;
	public GameObject connectServer;
	public GameObject blockuser;
    public GameObject NoticePanel;

    public GameObject VersionObj;
	public GameObject PrivacyObj;
	
	string userid;
	string userpw;
	string todaynotice;
	bool todaycheck;
	bool tutorial;
	
	GameObject prograss;

	void Awake(){
		//1일 1회 출력될수 있도록...
		if(ES2.Exists(Memory.Instance.SavePath+"todaynotice")){
			// The date is built as year-month-day without zero padding, the same format notToday
			// in title_notice saves, so the two strings compare equal on the same day.
			string todaydatatime = string.Format("{0}-{1}-{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
			todaynotice = ES2.Load<string>(Memory.Instance.SavePath+"todaynotice");
			if(todaynotice != todaydatatime){			
				GameObject notice = Instantiate(NoticePanel,new Vector3(1300,480,-320), Quaternion.identity) as GameObject;
			}
		}else{
			GameObject notice = Instantiate(NoticePanel,new Vector3(1300,480,-320), Quaternion.identity) as GameObject;
		}
		
		//음량에 대한 정보를 가져옴
		if(ES2.Exists(Memory.Instance.SavePath+"optionmusic")){
			Memory.Instance.musicvolum = ES2.Load<float>(Memory.Instance.SavePath+"optionmusic");
		}else{
			// With no saved setting, music and sound start at their maximum volume.
			Memory.Instance.musicvolum = Memory.Instance.musicvolum_max;
		}
		
		if(ES2.Exists(Memory.Instance.SavePath+"optionsound")){
			Memory.Instance.soundvolum = ES2.Load<float>(Memory.Instance.SavePath+"optionsound");
		}else{
			Memory.Instance.soundvolum = Memory.Instance.soundvolum_max;
		}
		
		if(ES2.Exists(Memory.Instance.SavePath+"pushconfig", msystem.ES2SaveSetting("pushconfig"))){
			Memory.Instance.pushconfig = ES2.Load<string>(Memory.Instance.SavePath+"pushconfig", msystem.ES2SaveSetting("pushconfig"));
		}else{
			// Push notifications default to "Enable" when no setting is saved.
			Memory.Instance.pushconfig = "Enable";
		}
		
		//BGM 연주
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().MainBGM(0);
		
		if(Memory.Instance.toScene=="start"){
            Memory.Instance.toScene = "main";
        }
		if(msystem.CheckUUID()){
			// Shows only the first two dash-separated parts of the uuid, so a saved uuid must
			// contain at least one '-', or ary[1] is out of range.
			char[] spliter = {'-'};
			string[] ary = Memory.Instance.uuid.Split(spliter);
			VersionObj.GetComponent<UILabel>().text = string.Format(
				"Client Version[{0}]{3}Contents Ver[{4}]{3}UUID[{1}-{2}]",
				Memory.Instance.Version, ary[0], ary[1], System.Environment.NewLine, OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "Version")[0]["value"] );
		}else{
			VersionObj.GetComponent<UILabel>().text = string.Format(
				"Client Version[{0}]{1}Contents Ver[{2}]",
				Memory.Instance.Version, System.Environment.NewLine, OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "Version")[0]["value"]);
		}
	}
	
	void Start(){
		SetUserDataLocal();
	}
	
	/*===================================================================
	 	로컬 데이터 읽어오기
	===================================================================*/
	
	public void SetUserDataLocal(){
		//기본 유저데이터를 세팅함
		msystem.LoadUserData();
		msystem.LoadEventAll(1);
		msystem.LoadEventAll(2);
		msystem.LoadEventAll(3);
		msystem.InitCoolTime(1,"1");
		
		// 로그인창 출력
		GetComponent<PlayMakerFSM>().Fsm.Event("ShowLoginBtn");
	}
	
	/*===================================================================
	 	서버 연결 상태 팝업 출력
	===================================================================*/
	
	public void ShowConnectionSever(){
		// Moving the popup to y 480 shows it, and y 2000 places it off screen; z is kept
		// unchanged.
		connectServer.transform.position = new Vector3(320,480,connectServer.transform.position.z);
		GameObject msg = connectServer.transform.FindChild("msg").gameObject;
		msg.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(40);
	}
	public void HideConnectionSever(){
		connectServer.transform.position = new Vector3(320,2000,connectServer.transform.position.z);
	}
	
	/// <summary>
	/// The message is the loaded text followed by a step counter: no 2, max 5 gives the text plus
	/// "[ 2 / 5 ]".
	/// </summary>
	public void ShowDownloadData(int no,int max, int txt){
		connectServer.transform.position = new Vector3(320,480,connectServer.transform.position.z);
		GameObject msg = connectServer.transform.FindChild("msg").gameObject;
		msg.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(txt)+"[ "+no+" / "+max+" ]";
	}
	
	public void HideDownloadData(){
		connectServer.transform.position = new Vector3(320,2000,connectServer.transform.position.z);
	}
	
	/*===================================================================
	 	알림 팝업 출력
	===================================================================*/
	
	public void Alert(int textID){
		string txt = msystem.TextLoad(textID);
		GameObject insGameObject = Instantiate(alertWindow, new Vector3(320,480,-380), Quaternion.identity) as GameObject;
		GameObject msg = insGameObject.transform.FindChild("msg").gameObject;
		msg.GetComponent<UISysFontLabel>().Text=txt;
	}
	
	public void ShowBlockUser(){
		Instantiate(blockuser, new Vector3(320,480,-290), Quaternion.identity);
	}
	
	void ShowStartBtn(){
		GameObject.Find("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
	}
	void HideStartBtn(){
		GameObject.Find("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Hide");
	}
}
