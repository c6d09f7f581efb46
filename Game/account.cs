/*
 * Runs the options and account panel. StartOption paints the toggle buttons from the shared Memory
 * singleton and writes the account/UUID label. The other methods are button handlers that flip a
 * setting in Memory, save it with ES2 and repaint through SetBtn. The push toggle flips before its
 * server request: SetPushOption saves it on success, and errorHandle flips it back on failure. The
 * exit paths set gotype and go through ExitGameSave, which either quits the app or clears the user
 * key and loads the "update" scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class account : MonoBehaviour {
	
	public GameObject loadingscreen;
		
	public GameObject accountInfo;
	
	public GameObject mute_music;
	public GameObject mute_sound;
	
	public GameObject pushconfig;
	
	public GameObject exitBtn;
	
	public GameObject out_alert1;
	public GameObject out_alert2;
	
	/// <summary>
	/// Set by ExitGame (1, quit) or GoTitle (2, back to title) just before ExitGameSave reads it;
	/// any other value makes ExitGameSave do nothing.
	/// </summary>
	private int gotype;
	
	
	public void StartOption(){
		
		SetBtn();
		
		
		// Only the first two dash-separated groups are shown, so the uuid must contain at least
		// one '-'; e.g. "ab-cd-ef" is shown as "ab-cd".
		string[] _uuid = Memory.Instance.uuid.Split('-');		
		
		string _uuidS = string.Empty;
		
		if(!string.IsNullOrEmpty(Memory.Instance.userid)){ //  UUID + 아이디
			_uuidS = string.Format("Account ID [ {0} ]{1}UUID [ {2}-{3} ]",Memory.Instance.userid ,Environment.NewLine,_uuid[0],_uuid[1]);
		}else{ // UUID만
			_uuidS = string.Format("UUID [ {0}-{1} ]",_uuid[0],_uuid[1]);
		}
		
		accountInfo.GetComponent<UISysFontLabel>().Text = _uuidS;
		
	}
	
	void SetBtn(){
		
		// Only an exact max or exact zero changes the sprite ("add" for on, "no" for off); a
		// volume in between leaves the sprite as it was.
		if(Memory.Instance.soundvolum == Memory.Instance.soundvolum_max){
			mute_sound.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().spriteName ="UI_btn_add"; 
		}else if(Memory.Instance.soundvolum == 0f){
			mute_sound.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().spriteName ="UI_btn_no"; 
		}
		
		if(Memory.Instance.musicvolum == Memory.Instance.musicvolum_max){
			mute_music.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().spriteName ="UI_btn_add"; 
		}else if(Memory.Instance.musicvolum == 0f){
			mute_music.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().spriteName ="UI_btn_no"; 
		}
		
		// Any value other than "Enable" is drawn as off.
		if(Memory.Instance.pushconfig == "Enable"){
			pushconfig.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().spriteName ="UI_btn_add"; 
		}else{
			pushconfig.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().spriteName ="UI_btn_no"; 
		}
		
	}
	
	void PushChange(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// The flag flips before the request so that the Push value sent is the new state;
		// errorHandle relies on this and flips it back.
		if(Memory.Instance.pushconfig == "Enable"){
			Memory.Instance.pushconfig = "Disable";
		}else{
			Memory.Instance.pushconfig = "Enable";
		}
		
		// 서버와 통신
		string PostURL =Memory.Instance.serverUrl+"ajax_SetOption.aspx";			
		Dictionary<string, string> SendData = new Dictionary<string, string>();
		SendData.Add("SenderUUID", Memory.Instance.uuid);
		SendData.Add("Push", Memory.Instance.pushconfig);
		
		// The button is not repainted here; SetPushOption on success or errorHandle on failure
		// does it once the reply arrives.
		GetComponent<HttpRequester>().Request_Form(PostURL, SendData,  SetPushOption,errorHandle);
		
	}
	
	void errorHandle(){
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38); // 서버 통신 에러
		
		// Undoes the flip made in PushChange so Memory matches the setting last accepted, then
		// repaints.
		if(Memory.Instance.pushconfig == "Enable"){
			Memory.Instance.pushconfig = "Disable";
		}else{
			Memory.Instance.pushconfig = "Enable";
		}
		
		SetBtn();
		
	}
	
	void SetPushOption( XmlDocument xmldata ){
		
		// The setting is saved locally only after the server answers; the XML reply itself is not
		// read.
		ES2.Save(Memory.Instance.pushconfig, Memory.Instance.SavePath+"pushconfig",msystem.ES2SaveSetting("pushconfig"));
		
		SetBtn();
	}
	
	void MuteSound(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// Toggles only between the two ends; a volume strictly between 0 and max is left as it is
		// but is still saved and reapplied.
		if( Memory.Instance.soundvolum == Memory.Instance.soundvolum_max){
			Memory.Instance.soundvolum = 0;
		}else if(Memory.Instance.soundvolum == 0){
			Memory.Instance.soundvolum = Memory.Instance.soundvolum_max;
		}		
		ES2.Save(Memory.Instance.soundvolum, Memory.Instance.SavePath+"optionsound");
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SetSfxVolumn(Memory.Instance.soundvolum);
		SetBtn();
				
	}
	
	void MuteMusic(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// Same two-end toggle as MuteSound, applied to the background music volume.
		if( Memory.Instance.musicvolum == Memory.Instance.musicvolum_max){
			Memory.Instance.musicvolum =0;
		}else if(Memory.Instance.musicvolum == 0){
			Memory.Instance.musicvolum = Memory.Instance.musicvolum_max;
		}
		
		ES2.Save(Memory.Instance.musicvolum, Memory.Instance.SavePath+"optionmusic");
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SetBgmVolumn(Memory.Instance.musicvolum);
		SetBtn();
	}
	
	void closeWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		gameObject.SetActiveRecursively(false);
	}
	
	void GoTitle(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// The target scene name goes into Memory before ExitGameSave starts the async load of
		// "update".
		Memory.Instance.toScene = "start";
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		gotype = 2;
		ExitGameSave();
	}
	
	void LoginFacebook(){
	}
	
	public void ExitGame(){ // 버튼용
		gotype = 1; //  앱종료
		ExitGameSave();
	}
	
	public void ExitGameSave(){ // 버튼용
		
		if(gotype==1){ // 앱종료
			Application.Quit();
		}else if(gotype == 2){ //타이틀로
			
			// The user key is cleared before the reload through the "update" scene.
			Memory.Instance.userkey = null;
			Application.LoadLevelAsync("update");
		}
		
	}	
	
	void imout(){
									
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// Two-stage confirmation: imout shows out_alert1, RealyOut shows out_alert2, and
		// CloseOutAlert sends "close" to both and hides both, whichever is open.
		out_alert1.SetActiveRecursively(true);
		out_alert1.GetComponent<PlayMakerFSM>().Fsm.Event("show");
	}
	
	void CloseOutAlert(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		
		out_alert1.GetComponent<PlayMakerFSM>().Fsm.Event("close");
		out_alert2.GetComponent<PlayMakerFSM>().Fsm.Event("close");
		
		out_alert1.SetActiveRecursively(false);
		out_alert2.SetActiveRecursively(false);
		
	}
	
	void RealyOut(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		out_alert2.SetActiveRecursively(true);
		out_alert2.GetComponent<PlayMakerFSM>().Fsm.Event("show");
	}
	
	void ReDown(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// Clears the first-install record and sets redown with toScene "main", then reloads
		// through the "update" scene.
		msystem.DelFirstInstall();
		Memory.Instance.redown=true;
		Memory.Instance.toScene = "main";
		
		Application.LoadLevelAsync("update");
		
	}
	
}
