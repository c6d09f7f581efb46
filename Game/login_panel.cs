/*
 * Runs an account-creation panel with two modes held in windowmode: 0 shows the select window, and
 * 1 shows the create form with a security-question picker. The input handlers store the typed id,
 * passwords and answer in fields. ConfirmOwlogin checks them in a fixed order and stops with an
 * alert at the first failure, then CreateUserData posts them and CreateAccount handles the result
 * code. On success the user id goes into Memory, the parent optionmain refreshes its icon, and the
 * panel returns to mode 0 and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class login_panel : MonoBehaviour {
	//0:로그인 선택창
	//1:생성 입력창
	public int windowmode;
	
	public GameObject selectwindow;
	public GameObject createwindow;
	
	/// <summary>
	/// Text id passed to msystem.TextLoad, kept within 285..291 and reset to 285 each time the
	/// create window opens.
	/// </summary>
	private int questionid;
	private string setuserid;
	private string setuserpw;
	private string setuserpw2;
	private string setuseranswer;
	
	public void ShowLoginWindow(){
		
		if(windowmode == 0){
			selectwindow.SetActiveRecursively(true);
			createwindow.SetActiveRecursively(false);
		}else if(windowmode ==1){
			selectwindow.SetActiveRecursively(false);
			createwindow.SetActiveRecursively(true);
			questionid = 285;
			ShowQuestion();
		}
		
	}
	
	void CloseWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		
		Debug.Log(windowmode);
		
		// In create mode, closing steps back to the select window instead of hiding the panel.
		if(windowmode == 0){
			gameObject.SetActiveRecursively(false);
		}else if(windowmode ==1){
			windowmode=0;
			ShowLoginWindow();
		}
	}
	
	void Login_Syderex(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(336);
		
		windowmode=1;
		ShowLoginWindow();
	}
	
	
	void ChangeQuestionPrev(){
		// Wraps around: one below 285 becomes 291.
		questionid--;
		if(questionid<285){
			questionid =291;
		}
		ShowQuestion();
	}
	
	void ChangeQuestionNext(){
		// One above 291 wraps to 285, so the seven questions cycle.
		questionid++;
		if(questionid >291){
			questionid=285;
		}
		ShowQuestion();
	}
	
	void ShowQuestion(){
		createwindow.transform.FindChild("msg3_q").gameObject.GetComponent<UISysFontLabel>().Text =msystem.TextLoad(questionid);
	}
	
	void Input_ID(string str){
		setuserid = str;
	}
	
	void Input_PW(string str){
		setuserpw = str;
	}
	
	void Input_PW2(string str){
		setuserpw2 = str;
	}
	
	void Input_answer(string str){
		setuseranswer = str;
		// Echoes the typed answer into the show_answer label.
		createwindow.transform.FindChild("show_answer").gameObject.GetComponent<UISysFontLabel>().Text = setuseranswer;
	}
	
	void ConfirmOwlogin(){
	
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
	
		ingame main = GameObject.Find("main").gameObject.GetComponent<ingame>();
		
		// Each check returns on failure, so only the first problem raises an alert; e.g. id "abc"
		// fails the length test (under 4) before its characters are checked, and the passwords
		// must match before the password characters are checked.
		if(string.IsNullOrEmpty(setuserid)){ // 아이디 검사 01
			main.Alert(99);
			return;
		}else if(setuserid.Length < 4){ // 아이디 검사 02	
			main.Alert(99);
			return;
		}else if(msystem.IsEnableString(setuserid,string.Empty) == false){ // 아이디 검사 03
			main.Alert(102);
			return;
		}else if(string.IsNullOrEmpty(setuserpw)){ // 비밀번호 검사 01 
			main.Alert(100);
			return;
		}else if(setuserpw.Length <4){ // 비밀번호 검사 02
			main.Alert(100);
			return;
		}else if(setuserpw != setuserpw2){ // 비밀번호 검사 03
			main.Alert(300);
			return;
		}else if(msystem.IsEnableString(setuserpw,"!@#$%^&*") == false){ // 비밀번호 검사 04
			main.Alert(101);
			return;
		}else if(string.IsNullOrEmpty(setuseranswer)){ // 답변 검사 01
			main.Alert(305);
			return;
		}else if(setuseranswer.Length <3){ // 답변 검사 02
			main.Alert(305);
			return;
		}
		
		// The connecting indicator stays up until CreateAccount hides it, whatever the result.
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
		CreateUserData(setuserid,setuserpw,setuseranswer);
	}
	
	void CreateUserData(string userid , string passw ,string answer){
		
		string PostURL =Memory.Instance.serverUrl+"ajax_RegistAccount.aspx";			
		Dictionary<string, string> SendData = new Dictionary<string, string>();
		SendData.Add("id", userid);
		SendData.Add("type", "2");
		SendData.Add("uuid", Memory.Instance.uuid);
		// Password and answer both go through GetEncPassword; the question is sent as its loaded
		// text, URL-escaped, not as its id.
		SendData.Add("Password", scr_PasswordEnc.GetEncPassword(passw));
		SendData.Add("Question", WWW.EscapeURL(msystem.TextLoad(questionid)));
		SendData.Add("Answer", scr_PasswordEnc.GetEncPassword(answer));
		
		GetComponent<HttpRequester_ForStructure>().Request_None_Data(PostURL, SendData, CreateAccount);
		
	}
	
	void CreateAccount(int result , string message){

		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();

		// Result 0 is success, 500 gets its own alert, and any other code a general alert; on
		// failure the form stays open with its fields kept.
		if(result ==(int)GlobalConsts.ErrorNumber.Success){ // 0 : SUCCESS
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(307);
			Memory.Instance.userid = setuserid;
			Memory.Instance.facebookCheck = true;			
			// windowmode must be 0 before CloseWin, or CloseWin would step back to the select
			// window instead of hiding the panel.
			windowmode=0;
			transform.parent.gameObject.GetComponent<optionmain>().SetFacebookIcon();
			CloseWin();
		}else if(result ==500){ // 500 : SERVER_ERROR			
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(306);
		}else{ // SERVER, NETWORK_ERROR
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(333);
		}
		
	}
	
}
