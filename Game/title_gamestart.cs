/*
 * Signs the player in and loads their server data in a fixed chain of callbacks before the game
 * scene starts. A new device creates an account through GetNewUUID, and a returning device goes
 * straight to CheckBlockUser. Facebook and ID/password logins use LoadDataFacebook and also end in
 * CheckBlockUser. From there each success handler starts the next request: user properties, user
 * data (skipped for a new account), ad payment check, flower list, wild flower, cooltimes, and an
 * optional month-seed cooltime. Any failure hides the progress popup and shows an alert, and the
 * chain stops there. The uuid and user key kept in Memory.Instance are sent with almost every
 * request, so they must be set before CheckBlockUser runs.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using OwlCodeExtensions;

public class title_gamestart : MonoBehaviour {
	
	/// <summary>
	/// Nickname sent with account creation; it is added to the request only when not null or empty.
	/// </summary>
	public string inputnickname;
	
	/// <summary>
	/// Last push token read in SetUserProperties and sent to the server.
	/// </summary>
	string PushToken;
	/// <summary>
	/// Picks the scene in LoadGameScene: true sends the player to the tutorial. It is set true only
	/// when no UUID is saved locally, and the two login paths set it false.
	/// </summary>
	bool firsttuto;
	/// <summary>
	/// Login panel handed to LoadDataFacebook, destroyed by CheckBlockUser once a uuid is known.
	/// </summary>
	GameObject Get_login_Panel;
	/// <summary>
	/// Set after a new account is created, so GetUserData skips LoadServerData and CheckAd, because
	/// SaveNewUUID has already filled the user data.
	/// </summary>
	bool creatuser;
	/// <summary>
	/// Failed account creations in a row; GetNewUUID is retried while it is under 5.
	/// </summary>
	int connect_count;
	
	void Start(){
		CDPushServerManager.LaunchPushServer();
	}
	
	/// <summary>
	/// No saved UUID means a first run: the FSM is asked to show the nickname entry. Otherwise the
	/// stored account goes straight to the block check.
	/// </summary>
	void UserGameStart(){
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		if(!msystem.CheckUUID()){
			firsttuto = true;
			GetComponent<PlayMakerFSM>().Fsm.Event("ShowNickName");
		}else{
			firsttuto = false;
			CheckBlockUser();
		}
	}
	
	/// <summary>
	/// Posts type 0 to create an account. The nickname is URL-escaped as UTF-8 before it is added
	/// to the form.
	/// </summary>
	public void GetNewUUID(){
		GetComponent<title_main>().ShowConnectionSever();
		
		string url = Memory.Instance.serverUrl + "ajax_CreateAccount_v3.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		postData.Add("type","0");
		if(!string.IsNullOrEmpty(inputnickname)){
			postData.Add("nick",WWW.EscapeURL(inputnickname, Encoding.UTF8));
		}
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<CreateAccountResult>(
			url,
			postData,
			SaveNewUUID,
            Fail_CreateAccount
		);
	}
    /// <summary>
    /// This retries at once, up to 4 times in a row; the 5th failure shows text 38.
    /// </summary>
    void Fail_CreateAccount(int result, string message) {
        GetComponent<title_main>().HideConnectionSever();
        ++connect_count;
        if (connect_count < 5) {
            GetNewUUID();
        } else {
            GetComponent<title_main>().Alert(38);
        }
    }
	
	void SaveNewUUID(CreateAccountResult getuuid){
		// A success clears the retry counter, so a later failure gets its full set of retries
		// again.
		connect_count = 0;
		Memory.Instance.uuid = getuuid.uuid;
		Memory.Instance.userkey = getuuid.key.ToString();
		msystem.SaveUUID(Memory.Instance.uuid,Memory.Instance.userkey);
		
		XmlDocument xmldata = new XmlDocument();
		// user_data is wrapped in a single root element so that sibling tags parse as one XML
		// document; SettingUserData then finds them by tag name.
		xmldata.LoadXml(String.Format("<content>{0}</content>", getuuid.user_data));
		SettingUserData(xmldata);
		
		// Makes GetUserData go directly to GetFlowerData, because the user data was just loaded
		// above.
		creatuser = true;
		GetComponent<title_main>().HideConnectionSever();
		CheckBlockUser();
	}
	
	/// <summary>
	/// Type 1 sends the token as it is, and type 2 sends an encrypted password; any other type
	/// shows the connection popup and sends no request. The user id is stored before the reply, and
	/// the failure handlers clear it again.
	/// </summary>
	public void LoadDataFacebook(string fb_email,string fb_token,int type,GameObject loginPanel){
		Memory.Instance.userid = fb_email;
		if(loginPanel!=null){
			Get_login_Panel = loginPanel;
		}
		GetComponent<title_main>().ShowConnectionSever();
		
		string url = Memory.Instance.serverUrl + "ajax_GetUniqueKeyFromID_v2.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		if(type==1){
			postData.Add("type","1");
			postData.Add("id",fb_email);
			postData.Add("token",fb_token);
			
			GetComponent<HttpRequester_ForStructure>().Request_For_Structured<UserUniqueKey>(
				url,
				postData,
				LoadFacebookUUID,
                FacebookLoginFaile
			);
			
		}else if(type==2){
			postData.Add("type","2");
			postData.Add("id",fb_email);
			postData.Add("Password",scr_PasswordEnc.GetEncPassword(fb_token));
			
			GetComponent<HttpRequester_ForStructure>().Request_For_Structured<UserUniqueKey>(
				url,
				postData,
				LoadOwloginUUID,
                OwloginFaile
			);
		}
	}
    void FacebookLoginFaile(int result, string msg) {
        GetComponent<title_main>().HideConnectionSever();
        // A Success code reaching this handler only hides the popup, with no alert.
        if (result != (int)GlobalConsts.ErrorNumber.Success) {
            Memory.Instance.userid = string.Empty;
            GetComponent<title_main>().Alert(197);
        }
    }
	/// <summary>
	/// An empty uuid in a successful response counts as a failed login. The connection popup is
	/// hidden first, as in FacebookLoginFaile.
	/// </summary>
	void LoadFacebookUUID(UserUniqueKey getuuid){
		if (string.IsNullOrEmpty (getuuid.uuid)) {
            GetComponent<title_main>().HideConnectionSever();
            GetComponent<title_main>().Alert(197);
		} else {
			Memory.Instance.uuid = getuuid.uuid;
			Memory.Instance.userkey = getuuid.key.ToString();
			msystem.SaveUUID(Memory.Instance.uuid,Memory.Instance.userkey);
			Memory.Instance.facebookCheck = true;

			firsttuto = false;
            GetComponent<title_main>().HideConnectionSever();
			CheckBlockUser();
		}
	}
    /// <summary>
    /// NotExistAccountFromID and WrongPassword get text 103. Every other non-zero result gets text
    /// 278. Both paths clear the user id.
    /// </summary>
    void OwloginFaile(int result,string msg) {
        GetComponent<title_main>().HideConnectionSever();
        if (result != (int)GlobalConsts.ErrorNumber.Success) {
            if (result == (int)GlobalConsts.ErrorNumber.WrongPassword || result == (int)GlobalConsts.ErrorNumber.NotExistAccountFromID) {
                Memory.Instance.userid = string.Empty;
                GetComponent<title_main>().Alert(103);
            } else {
                Memory.Instance.userid = string.Empty;
                GetComponent<title_main>().Alert(278);
            }
        }
    }
	/// <summary>
	/// Mirrors LoadFacebookUUID but alerts with text 278, and it also sets facebookCheck.
	/// </summary>
	void LoadOwloginUUID(UserUniqueKey getuuid){
		if (string.IsNullOrEmpty (getuuid.uuid)) {
            GetComponent<title_main>().HideConnectionSever();
            GetComponent<title_main>().Alert(278);
		} else {
			Memory.Instance.uuid = getuuid.uuid;
			Memory.Instance.userkey = getuuid.key.ToString();
			msystem.SaveUUID(Memory.Instance.uuid,Memory.Instance.userkey);
			Memory.Instance.facebookCheck = true;

			firsttuto = false;
            GetComponent<title_main>().HideConnectionSever();
			CheckBlockUser();
		}
	}
	
	/// <summary>
	/// Starts step 0 of 4 of the progress popup after destroying any login panel kept by
	/// LoadDataFacebook.
	/// </summary>
	void CheckBlockUser(){
		if(Get_login_Panel!=null){
			Destroy(Get_login_Panel);
		}
		GetComponent<title_main>().ShowDownloadData(0, 4, 106);	
		
		string url = Memory.Instance.serverUrl + "ajax_CheckValidate.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		postData.Add("uuid",Memory.Instance.uuid);
		
		GetComponent<HttpRequester_ForStructure>().Request_None_Data(
			url,
			postData,
			ResultBlockUser
		);
	}
	void ResultBlockUser(int result,string message){
		//유저 블럭 처리
		if(result == 201){
			GetComponent<title_main>().HideDownloadData();
			GetComponent<title_main>().ShowBlockUser();			
		}else{
			SetUserProperties();
		}
	}
	
	/// <summary>
	/// Uses HttpRequester, so the reply comes back as raw XML, not as a structured result.
	/// DeviceType is always sent as "1".
	/// </summary>
	void SetUserProperties(){
		GetComponent<title_main>().ShowDownloadData(1, 5, 106);	
		
		string url = Memory.Instance.serverUrl + "ajax_GetUserProperties_v2.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		postData.Add("uuid",Memory.Instance.uuid);
		postData.Add("user_key",Memory.Instance.userkey);
		PushToken = CDPushServerManager.GetPushToken();		
		postData.Add("PushToken",PushToken);
		postData.Add("DeviceType","1");
		
		GetComponent<HttpRequester>().Request_Form(
			url,
			postData,
			GetUserData,
            Fail_GetUserProperties
		);		
	}
    void Fail_GetUserProperties() {		
        GetComponent<title_main>().HideDownloadData();		
        GetComponent<title_main>().Alert(38);	
    }
	/// <summary>
	/// Each tag is read from its first match; a missing tag gives a null node and throws.
	/// </summary>
	void GetUserData(XmlDocument xmldata){
		//데일리 보상 출력을 위한 변수값 저장
		Memory.Instance.DDayCount = xmldata.SelectNodes("//consecutive_play_day").Item(0).InnerText.ToInt();
		Memory.Instance.DRewardRecv = xmldata.SelectNodes("//daily_reward_recv_today").Item(0).InnerText.ToInt();
		// The seconds left until the next day are turned into an absolute time: 3600 gives one
		// hour after now.
		Memory.Instance.DRestTime = System.DateTime.Now.AddSeconds(xmldata.SelectNodes("//left_next_day_per_second").Item(0).InnerText.ToDouble());
		
		Memory.Instance.usernick = xmldata.SelectNodes("//nickname").Item(0).InnerText;
		
		GetComponent<title_main>().ShowDownloadData(2, 5, 106);
		if(creatuser){
			GetFlowerData();
		}else{
			LoadServerData();
		}
	}
	
	
	//유저 넘버 기반으로 DB에서 해당 유저 정보를 가져옴
	void LoadServerData(){		
		GetComponent<title_main>().ShowDownloadData(3, 5, 106);		
		
		string url = Memory.Instance.serverUrl + "ajax_GetUserData_v3.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		postData.Add("user_key",Memory.Instance.userkey);
		postData.Add("uuid",Memory.Instance.uuid);
		
		GetComponent<HttpRequester>().Request_Form(
			url,
			postData,
			LoadUdata,
            Fail_GetUserData
		);
	}
    void Fail_GetUserData() {		
        GetComponent<title_main>().HideDownloadData();		
        GetComponent<title_main>().Alert(38);
    }
	void LoadUdata(XmlDocument xmldata){
		SettingUserData(xmldata);
		
        CheckAd();
	}
	/// <summary>
	/// Event tags 1 to 3 fill LoadEventData slots 1 to 3, so each slot number matches its tag and
	/// slot 0 is never written here. udata, uillust and the events are kept as raw strings; the
	/// book, seed and tutorial tags are parsed into slot lists, with useed feeding LoadShopItem.
	/// </summary>
	void SettingUserData(XmlDocument xmldata){
		
		//String데이터를 파싱
		String[] TagStr = {"//udata","//ubookn","//ubookr","//uillust","//uevent1","//uevent2","//uevent3","//useed","//ututorial"};
		Memory.Instance.LoadUserData = xmldata.SelectNodes(TagStr[0]).Item(0).InnerText;
		Memory.Instance.LoadIllustData = xmldata.SelectNodes(TagStr[3]).Item(0).InnerText;
		Memory.Instance.LoadEventData[1] = xmldata.SelectNodes(TagStr[4]).Item(0).InnerText;
		Memory.Instance.LoadEventData[2] = xmldata.SelectNodes(TagStr[5]).Item(0).InnerText;
		Memory.Instance.LoadEventData[3] = xmldata.SelectNodes(TagStr[6]).Item(0).InnerText;
		Memory.Instance.LoadBookDataNormal = DataSlotList.Parse(xmldata.SelectNodes(TagStr[1]).Item(0).InnerText);
		Memory.Instance.LoadBookDataRare = DataSlotList.Parse(xmldata.SelectNodes(TagStr[2]).Item(0).InnerText);
		Memory.Instance.LoadShopItem = DataSlotList.Parse(xmldata.SelectNodes(TagStr[7]).Item(0).InnerText);
		Memory.Instance.LoadTutoData = DataSlotList.Parse(xmldata.SelectNodes(TagStr[8]).Item(0).InnerText);
	}
    /// <summary>
    /// The payment check runs only when msystem.ShowAD() is true. Its failure reuses
    /// Fail_GetFlowerData, which gives the same alert 38.
    /// </summary>
    void CheckAd() {
        GetComponent<title_main>().ShowDownloadData(4, 5, 106);
        if (msystem.ShowAD()) {
            string url = Memory.Instance.serverUrl + "ajax_CheckUsedPayment.aspx";
            Dictionary<string, string> postData = new Dictionary<string, string>();

            postData.Add("user_key", Memory.Instance.userkey);
            postData.Add("uuid", Memory.Instance.uuid);

            // The payment id comes from the first "setting" row named delete_AD_overall.
            postData.Add("payment", OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "delete_AD_overall")[0]["value"]);

            GetComponent<HttpRequester_ForStructure>().Request_For_Structured<CheckUsedPayment>(
                url,
                postData,
                ResultCheckAd,
                Fail_GetFlowerData);
        } else {
            GetFlowerData();
        }
    }
    void ResultCheckAd(CheckUsedPayment result) {
        // Results 2 and 3 both store the ad flag locally; every result, these or any other, goes
        // on to the flower list.
        if (result.result == 3) {
            msystem.SaveAD();
        } else if (result.result == 2) {
            msystem.SaveAD();
        }

        GetFlowerData();
    }
	
	/*===================================================================
	 	식물 정보를 불러옴
	===================================================================*/
	
	void GetFlowerData(){
		GetComponent<title_main>().ShowDownloadData(5, 5, 106);		
		
		string url = Memory.Instance.serverUrl + "ajax_GetFlowerList.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		postData.Add("user_key",Memory.Instance.userkey);
		postData.Add("uuid",Memory.Instance.uuid);
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<FlowerDataList2>(
			url,
			postData,
			LoadFlowerData,
            Fail_GetFlowerData
		);		
	}
    void Fail_GetFlowerData(int result, string message) {
        GetComponent<title_main>().HideDownloadData();
        GetComponent<title_main>().Alert(38);
    }
	
	void LoadFlowerData(FlowerDataList2 flowerData){
		
		// The progress popup restarts here as a new two-step phase with text 112.
		GetComponent<title_main>().ShowDownloadData(1, 2, 112);
		
		for(int i=0; i<flowerData.flowerDatas.Count;i++){
			string Gpod_key = flowerData.flowerDatas[i].pod_key.ToString();
			string _podid = flowerData.flowerDatas[i].podid.ToString();
			int mandrakeid = flowerData.flowerDatas[i].mandrakeid;
			int rare = flowerData.flowerDatas[i].rare;
			int seedtype = flowerData.flowerDatas[i].seedtype;
			int endtime_Scalar = flowerData.flowerDatas[i].endtime_scalar;
			string endtime_Scalar_Origin = flowerData.flowerDatas[i].endtime_scalar_origin.ToString();
			int _resttime = flowerData.flowerDatas[i].resttime;
			
			// The remaining seconds are subtracted from now: a resttime of 600 gives a time ten
			// minutes in the past. It is passed on as a string in the current culture's format.
			DateTime conv = System.DateTime.Now.AddSeconds(_resttime*-1);
			
			msystem.ChangeFlowerTime(Gpod_key,_podid,conv.ToString(),endtime_Scalar,mandrakeid,rare,seedtype,endtime_Scalar_Origin);
		}
		
		GetWildMandrakeInfo();
	}
	
	/*===================================================================
	 	 야생 식물이 있을 경우 UI 생성
	===================================================================*/

    void GetWildMandrakeInfo() {
        string url = Memory.Instance.serverUrl + "ajax_GetWildFlowerList.aspx";
        Dictionary<string, string> postData = new Dictionary<string, string>();

        postData.Add("uuid", Memory.Instance.uuid);
        postData.Add("user_key", Memory.Instance.userkey);

        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<MyWildFlowerList>(
            url,
            postData,
            SetWildMandrakeInfo,
            Fail_GetWildMandrakeInfo
        );
    }

    void Fail_GetWildMandrakeInfo(int result, string msg) {
        Debug.Log(result + " / " + msg);
        GetComponent<title_main>().HideDownloadData();
        GetComponent<title_main>().Alert(38);
    }
	
	/// <summary>
	/// Only list[0] is read, so the reply must hold at least one wild flower. The dictionary is
	/// rebuilt on every call, so its Add calls never meet a key from an earlier load.
	/// </summary>
	void SetWildMandrakeInfo(MyWildFlowerList wilddata){
		Memory.Instance.wild_MandrakeData_1 = new Dictionary<string, string>();
		
		//key
		Memory.Instance.wild_MandrakeData_1.Add("key", wilddata.list[0].wild_flower_key.ToString());
		//state
		Memory.Instance.wild_MandrakeData_1.Add("state", wilddata.list[0].state.ToString());
		//slot
		Memory.Instance.wild_MandrakeData_1.Add("slot", wilddata.list[0].slot.ToString());
		//seed_id
		string seedid = wilddata.list[0].seed_id.ToString();
		Memory.Instance.wild_MandrakeData_1.Add("seed_id", seedid);
		//need_gauge
		Memory.Instance.wild_MandrakeData_1.Add("need_gauge", wilddata.list[0].need_min_gauge.ToString());
		//max_gauge
		Memory.Instance.wild_MandrakeData_1.Add("max_gauge", wilddata.list[0].max_gauge.ToString());
		//current_gauge
		Memory.Instance.wild_MandrakeData_1.Add("current_gauge", wilddata.list[0].current_gauge.ToString());
		//rest_time
		Memory.Instance.wild_MandrakeData_1.Add("rest_time", wilddata.list[0].expire.ToString());
		//bonus_mandrake
		Memory.Instance.wild_MandrakeData_1.Add("bonus_mandrake", wilddata.list[0].bonus_from_mandrake.ToString());
		//bonus_illust
		Memory.Instance.wild_MandrakeData_1.Add("bonus_illust", wilddata.list[0].bonus_from_illust.ToString());
		
		// A seed id of "0" uses fixed default images with help disabled; any other id looks up its
		// images and help flag in the month_seed table.
		if(seedid!="0"){
			//help_enable
			Memory.Instance.wild_MandrakeData_1.Add("help_enable", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "help_enable", seedid));
			//pot_image
			Memory.Instance.wild_MandrakeData_1.Add("pot_image", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "pot_sprite", seedid));
			//flower_image
			Memory.Instance.wild_MandrakeData_1.Add("flower_image", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "flower_sprite", seedid));
		}else{
			//help_enable
			Memory.Instance.wild_MandrakeData_1.Add("help_enable", "0");
			//pot_image
			Memory.Instance.wild_MandrakeData_1.Add("pot_image", "wild_pot_1");
			//flower_image
			Memory.Instance.wild_MandrakeData_1.Add("flower_image", "wild_flower_1");
		}
		
		InstallCooltime();
	}
	
	//서버에서 다운로드받은 쿨타임 데이터 기반으로 쿨타임 설치
	void InstallCooltime(){
		GetComponent<title_main>().ShowDownloadData(2, 2, 112);
		
		string url = Memory.Instance.serverUrl + "ajax_GetCooltimeData_v2.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		// This endpoint takes its key as "UUID" in upper case, unlike the other requests.
		postData.Add("UUID",Memory.Instance.uuid);
		
		GetComponent<HttpRequester>().Request_Form(
			url,
			postData,
			LoadCooltimeData,
            Fail_GetCooltimeData
		);
	}
    void Fail_GetCooltimeData() {
        GetComponent<title_main>().HideDownloadData();
        GetComponent<title_main>().Alert(38);
    }
	void LoadCooltimeData(XmlDocument xmldata){
		XmlNodeList xmlrow = xmldata.SelectNodes("//row");
		
		GetComponent<title_main>().ShowDownloadData(0, 1, 113);
		
		for(int i=0; i<xmlrow.Count; i++){
			// Every row must carry all four attributes; a missing one gives a null item and
			// throws.
			string CooltimeID = xmlrow.Item(i).Attributes.GetNamedItem("id").Value;
			string EndTimeScalar = xmlrow.Item(i).Attributes.GetNamedItem("endtime_scalar").Value;
			string ResttimeScalar = xmlrow.Item(i).Attributes.GetNamedItem("resttime_scalar").Value;
			string ItemID = xmlrow.Item(i).Attributes.GetNamedItem("item_id").Value;
			
			msystem.SaveCoolTimeFromServer(CooltimeID.ToInt(),ResttimeScalar,EndTimeScalar,ItemID);
		}
		// If there is still no local cooltime with id 3 after the server rows are saved, one is
		// created on the server before the game starts.
		if(msystem.LoadCoolTime(3)==null){
			SetMonthSeedCoolTime();
		}else{
			GameStart();
		}		
	}
	
	
	/*===================================================================
	 	특별한 씨앗 사용 쿨타임
	===================================================================*/
	
	void SetMonthSeedCoolTime(){
		string url = Memory.Instance.serverUrl + "ajax_AddNewCoolTime.aspx";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		postData.Add("user_key",Memory.Instance.userkey);
		postData.Add("uuid",Memory.Instance.uuid);
		postData.Add("id","3");
		postData.Add("item_id","0");
		postData.Add("star","0");
		postData.Add("money","0");
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<AddNewCoolTimeResult>(
			url,
			postData,
			SetMonthSeedCoolTimeAccept,
            Fail_SetMonthSeedCoolTime
		);
	}
    void Fail_SetMonthSeedCoolTime(int result, string msg) {
        GetComponent<title_main>().HideDownloadData();
        GetComponent<title_main>().Alert(38);
    }
	void SetMonthSeedCoolTimeAccept(AddNewCoolTimeResult result){
		if(result.is_success){
			// Saving id 3 locally means the next LoadCooltimeData finds it and skips this request.
			msystem.SaveCoolTimeFromServer(3,"0","0","0");
			GameStart();
		}else{
			GetComponent<title_main>().HideDownloadData();
			GetComponent<title_main>().Alert(38);
		}
	}
	
	/*===================================================================
	 	게임 시작
	===================================================================*/
	
	void GameStart(){
		// Shows the final step 1 of 1 and then hides the popup at once; the FSM's GameStart event
		// takes over from here.
		GetComponent<title_main>().ShowDownloadData(1, 1, 113);
		GetComponent<title_main>().HideDownloadData();
		GetComponent<PlayMakerFSM>().Fsm.Event("GameStart");
	}
	
	void LoadGameScene(){
		if(firsttuto){
			Application.LoadLevelAsync("tutorial");
		}else if(!firsttuto){

            // Only the main scene path forces a garbage collection before loading.
            System.GC.Collect();
			Application.LoadLevelAsync("main");
			
		}
	}
}
