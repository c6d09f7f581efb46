/*
 * Drives the player's own profile editor: it loads nickname, comment, avatar and background
 * illustration from the server, shows them, and sends changes back. StartEditInfo reads the
 * nickname price and starts the first load, so it must run before ChangeName or ChangeNick, which
 * read getprice_data. Comment, avatar and illustration changes go through SetUserInfo with only
 * the changed field filled, while a nickname change goes through a separate paid request. Each
 * successful change shows alert 39 and reloads the profile through ConnectUserDB, so the window
 * redraws from server data. A PlayMakerFSM on the same object switches between the main window and
 * the icon pickers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class friendinfo : MonoBehaviour {
	public GameObject user_info;
	public GameObject alertWindow;
    public GameObject usernameObj;
    public GameObject useravataObj;
    public GameObject usercommentObj;
    public GameObject userillustObj;
    public GameObject changeNamePriceObj;
    public GameObject changeNamePriceIconObj;
    
	private int loginstate;
	private string user_nickname;
	private string new_nickname;
	private string user_avata;
	private string user_mcount;
	private string user_comment;
	private string user_illustbg;
	private GameObject connectSV;
	/// <summary>
	/// Price pair from msystem.GetPriceData. Index 0 is the currency kind, where 1 means coins and
	/// any other value is the currency ChangeNick sends as use_star; index 1 is the amount.
	/// </summary>
	private int[] getprice_data;
    
	public void StartEditInfo(){

		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
		getprice_data = msystem.GetPriceData("change_nick");

		// For example, a pair of {1, 300} shows "300" with the coin icon.
		changeNamePriceObj.GetComponent<UILabel>().text = getprice_data[1].ToString();
		if(getprice_data[0] == 1){
		changeNamePriceIconObj.GetComponent<UISprite>().spriteName = "UI_coin_so";
		}else{
		changeNamePriceIconObj.GetComponent<UISprite>().spriteName = "UI_eru_so";
		}

		ConnectUserDB();
	}
	private void ConnectUserDB(){
		string url = Memory.Instance.serverUrl + "ajax_GetUserProperties_v2.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("uuid",Memory.Instance.uuid);
		dic.Add("user_key",Memory.Instance.userkey);
		GetComponent<HttpRequester>().Request_Form(url, dic, new HttpRequester.delegate_RecProc(GetUserData), new HttpRequester.delegate_ErrorHandler(Fail_UserDB));
	}
	private void Fail_UserDB(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
		// A failed load destroys the whole editor window, unlike the failed-change handlers, which
		// leave it open.
		Destroy(gameObject);
	}
	private void GetUserData(XmlDocument xmlUserData){
        
        // Each field is the inner text of the first matching node. Nickname and comment arrive
        // URL-escaped and are unescaped only for display.
        user_nickname = xmlUserData.SelectNodes("//nickname").Item(0).InnerText;
        user_comment = xmlUserData.SelectNodes("//comment").Item(0).InnerText;
        user_avata = xmlUserData.SelectNodes("//avata").Item(0).InnerText;
	    user_illustbg = xmlUserData.SelectNodes("//avataillust").Item(0).InnerText;
	
		usernameObj.GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL( user_nickname );
		usercommentObj.GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL( user_comment );

		// The input fields are enabled only once real values are in the labels.
		usernameObj.transform.parent.GetComponent<UIInput>().enabled = true;
		usercommentObj.transform.parent.GetComponent<UIInput>().enabled = true;

		tk2dSpriteCollectionData ItemAtlas = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
		// The atlas is switched before the sprite lookup so the name resolves in the right
		// collection. The stored avatar id is turned into a sprite name through the
		// iconlist_Mandrake table.
		useravataObj.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(ItemAtlas,0);
		user_avata = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Mandrake","icon_name",user_avata);
		useravataObj.GetComponent<tk2dBaseSprite>().spriteId = useravataObj.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(user_avata);


		tk2dSpriteCollectionData ItemAtlas2 = Memory.Instance.illust_friend_collection as tk2dSpriteCollectionData;
		userillustObj.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(ItemAtlas2,0);
		// user_avata is reused here to hold the illustration sprite name. ResetUserInfo clears the
		// stored values before any change is sent, so this value is not posted back.
		user_avata = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Illust","illust_name",user_illustbg);
		userillustObj.GetComponent<tk2dBaseSprite>().spriteId = userillustObj.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(user_avata);



        
		GetComponent<PlayMakerFSM>().Fsm.Event("ShowWin");
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		
	}
	private void CloseWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(gameObject);
	}
	private void CloseSubWin(){
		// Closing an icon picker also restarts the friends screen behind this window.
		GameObject.Find("friends(Clone)").gameObject.GetComponent<friendsmain>().StartFriends();
		GetComponent<PlayMakerFSM>().Fsm.Event("CloseIconWin");
	}
	private void ChangeAvata(){
		GetComponent<PlayMakerFSM>().Fsm.Event("ShowIconAvata");
	}
	private void ChangeIllust(){
		GetComponent<PlayMakerFSM>().Fsm.Event("ShowIconIllust");
	}
	private void ResetUserInfo(){
		user_comment = String.Empty;
		user_avata = String.Empty;
		user_illustbg = String.Empty;
	}
	private void ChangeName(string inputname){
		// Empty input is ignored with no sound or alert.
		if(inputname.Length > 0){
			// Entering the current name, compared against the unescaped stored one, gives alert
			// 356 without a request.
			if(WWW.UnEscapeURL(user_nickname) != inputname){
				// The balance is looked up by currency kind, for example LoadUserData()[1] for
				// coins, and must cover the price; otherwise the shop for that currency opens.
				if(msystem.LoadUserData()[getprice_data[0]] >= getprice_data[1]){
		        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
				new_nickname = inputname;

				ChangeNick();
				}else{
				GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
				GameObject.Find("main").gameObject.GetComponent<ingame>().GoShop(getprice_data[0]);
				}
			}else{
				GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
				GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(356);
			}
		}
	}
	private void ChangeComment(string inputcomment){
        if(inputcomment.Length > 0){
			// Clearing first means SetUserInfo sends only the field set just below.
			ResetUserInfo();
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            user_comment = inputcomment;
			SetUserInfo();
        }
	}
	public void ChangeAvataSet(int avataid){
			ResetUserInfo();
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			user_avata = avataid.ToString();
			SetUserInfo();
	}
	public void ChangeIllustSet(int illustid){
			ResetUserInfo();
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			user_illustbg = illustid.ToString();
			// The illustration id is saved locally before the server request, so it is kept even
			// if that request fails.
			ES2.Save(user_illustbg, Memory.Instance.SavePath + "userillust", msystem.ES2SaveSetting("userillust"));
			SetUserInfo();
	}
	private void SetUserInfo(){
		string url = Memory.Instance.serverUrl + "ajax_GetUserProperties_v2.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("uuid",Memory.Instance.uuid);
		dic.Add("user_key",Memory.Instance.userkey);
		// Empty fields are left out of the form, so the server receives only the changed property.
		if(user_comment != String.Empty){
		dic.Add("Comment", WWW.EscapeURL(user_comment, System.Text.Encoding.UTF8));
		}
		if(user_avata != String.Empty){
		dic.Add("Avata",user_avata);
		}
		if(user_illustbg != String.Empty){
		dic.Add("AvataIllust",user_illustbg);
		}
		GetComponent<HttpRequester>().Request_Form(url, dic, new HttpRequester.delegate_RecProc(ChangeOk), new HttpRequester.delegate_ErrorHandler(Fail_SetUserInfo));
	}
	private void ChangeNick(){		
		string url = Memory.Instance.serverUrl + "ajax_ChangeNick.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
        dic.Add("user_key",Memory.Instance.userkey);
        dic.Add("uuid",Memory.Instance.uuid);
		if(getprice_data[0] == 1){
        dic.Add("use_coin",getprice_data[1].ToString());
        dic.Add("use_star","0");
        }else{
        dic.Add("use_coin","0");
        dic.Add("use_star",getprice_data[1].ToString());
        }
        dic.Add("nick",WWW.EscapeURL( new_nickname, System.Text.Encoding.UTF8 ) );
		// The price goes into use_coin or use_star according to the currency kind, with 0 in the
		// other field.
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured< ChangeNickResult >(url ,dic, new HttpRequester_ForStructure.Response_Success_Function<ChangeNickResult>(ChangeNickComplete),new HttpRequester_ForStructure.Response_Error_Function( Fail_connect));	}
	private void Fail_connect(int result , string msg){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	private void ChangeNickComplete(ChangeNickResult result){
		if( result.result == (int)GlobalConsts.ErrorNumber.Success ){
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
			// The new name is saved locally only once the server has taken it.
			ES2.Save(new_nickname, Memory.Instance.SavePath + "firstnickname", msystem.ES2SaveSetting("firstnickname"));
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.use_star,false ,getprice_data[0], false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(39);
			ConnectUserDB();
		}
		else if( result.result == (int)GlobalConsts.ErrorNumber.SAME_NICK ){
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(356);
		}
		else Fail_SetUserInfo();
	}
	private void Fail_SetUserInfo(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	private void ChangeOk(XmlDocument xmlData){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(39);
		ConnectUserDB();
	}
}
