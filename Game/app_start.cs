/*
 * Drives startup as a chain of callbacks. First come a server version check, an optional
 * first-install agreement and an account lookup by saved UUID. Asset bundles then download while
 * Update polls the loader each frame. Once every file is in, the database bundle goes into
 * OwlDataAssetManager and its setting table is copied into Memory.Instance. Voice clips, the
 * loading illustration and the icon atlases follow, each load callback starting the next step. The
 * last panels load through PlayMaker events while the progress bar climbs in 0.1 steps to 1.0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using OwlDataAssetComponent;


public class app_start : MonoBehaviour {
	public GameObject fileName;
	public GameObject PrograssBar;
	public GameObject fileCount;
	
	public GameObject alertWindow;
	public GameObject mainPanel;
	
	public GameObject moveUpdate;
	public GameObject titlemsg;
	public GameObject ServerDown;
	
	public GameObject agreeddownload;
	public GameObject redownload;
	public GameObject redownbtn;
	
	/// <summary>
	/// Latches once the loaded count reaches the total, so Update calls LoadCopyDatabase a single
	/// time per download run; UpdateStart and ReDownLoadAsset clear it again.
	/// </summary>
	bool check;
	string GetIllustID;
	/// <summary>
	/// True while Update should poll the loader; set by UpdateStart and ReDownLoadAsset, cleared by
	/// Start and GetLoadingIllust.
	/// </summary>
	bool patchStart;
	AssetBundleLoader loader;
	int connect_count;
	
	public string publisherId;
	[SerializeField]
	private bool _bannerCreated;
	
	void Start(){
		// Random.Range with int arguments excludes the upper bound, so MainBGM is 0 or 1.
		Memory.Instance.MainBGM = UnityEngine.Random.Range(0,2);
		
		if(msystem.ShowAD()){
			// When _bannerCreated is already true (it is serialized, so it can come from the
			// inspector), the ad SDK is not initialised and no banner is created.
			if(!_bannerCreated){
				AdMobAdPlacement placement = AdMobAdPlacement.BottomCenter;
				AdMobAndroid.init(publisherId);
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, placement);
			}
			_bannerCreated = true;
		}
		
		titlemsg.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(118);
		patchStart = false;
		// patchStart is cleared before the version check so Update does not read loader, which
		// UpdateStart has not assigned yet.
		CheckVersionStart();
	}
	
	public void CheckVersionStart(){
		string strFolder = string.Empty;
		// The checked folder has the form
		// {serverUrl_Resource}{AssetBundlesFolder}/Android/{CheckVersionFolder}/, and the status
		// is passed to CheckVersionEnd.
		strFolder = string.Format("Android/{0}", Memory.Instance.CheckVersionFolder);

		GetComponent<VersionChecker>().IsAvailableVersion(
			string.Format("{0}{1}/{2}/", Memory.Instance.serverUrl_Resource, Memory.Instance.AssetBundlesFolder, strFolder), Memory.Instance.CheckVersion, new VersionChecker.delegate_Result(CheckVersionEnd));
	}
	
	/// <summary>
	/// Status 1 continues startup, 0 activates the update prompt, and 2 and 3 show the server-down
	/// view with images 1 and 2; any other value does nothing and startup stops here.
	/// </summary>
	void CheckVersionEnd(int versionStat){
		if(versionStat == 1){
			CheckAlertDataDownload();
		}else if(versionStat == 0){
			moveUpdate.SetActiveRecursively(true);
		}else if(versionStat == 2){
			ServerDown.GetComponent<serverdown>().ShowImage(1);
		}else if(versionStat == 3){
			ServerDown.GetComponent<serverdown>().ShowImage(2);
		}
	}
	
	void MoveUpdatePage () {
		Application.OpenURL(Memory.Instance.UpdateLink_ANDROID);
	}
	
	void CheckAlertDataDownload(){
		// When msystem.CheckFirstInstall is false, startup waits on the agreement popup and
		// resumes only through AgreedAlertDataDownload, which records SaveFirstInstall before
		// continuing.
		if(!msystem.CheckFirstInstall()) {
			ShowAlertDataDownload();
		}else {
			SetIAPList();
		}
	}
	
	void ShowAlertDataDownload(){
		GameObject iD = Instantiate(agreeddownload, new Vector3(320, 480, -150), Quaternion.identity)as GameObject;
		
		iD.GetComponent<AgreedDownload>().mainPanel = gameObject;
	}
	
	public void AgreedAlertDataDownload (){
		msystem.SaveFirstInstall();
		
		SetIAPList();
	}
	
	void SetIAPList(){
		// Identity is cleared first, so a guest start or a lookup that never succeeds does not
		// keep an earlier user's id or key.
		Memory.Instance.userid = null;
		Memory.Instance.userkey = null;
		
		// Without a saved UUID the account lookup is skipped and the player starts as a guest with
		// facebookCheck false.
		if (msystem.CheckUUID()) {
			Memory.Instance.uuid = msystem.LoadUUID();
			Memory.Instance.userkey = msystem.LoadUSERKEY();
			
			string strServerUrl = Memory.Instance.serverUrl + "ajax_GetAccountInfo_v2.aspx";
			Dictionary<string, string> Post_Vars = new Dictionary<string, string> ();
			Post_Vars.Add ("uuid", Memory.Instance.uuid);

			// On failure Fail_GetAccountInfo calls SetIAPList again, up to 4 times in a row; the 5th
			// failure shows the maintenance window, whose close starts the version check again.
			GetComponent<HttpRequester_ForStructure>().Request_For_Structured<AccountInfo_v2>(
				strServerUrl, Post_Vars, CheckPlayerType, Fail_GetAccountInfo);

		}else {
			Memory.Instance.facebookCheck = false;
			
			UpdateStart();
		}
	}
	
	void Fail_GetAccountInfo(int result, string message){
		// connect_count is only reset by a successful CheckPlayerType, so after the 5th failure
		// any further failure also goes straight to the server-down view.
		++connect_count;
		if(connect_count < 5){
			SetIAPList();
		}else{
			ServerDown.GetComponent<serverdown>().ShowImage(2);
		}
	}
	
	void CheckPlayerType(AccountInfo_v2 playerType){
		connect_count = 0;
		// Account types 1 and 2 are handled the same way: accountID becomes userid and
		// facebookCheck is set. Any other type is treated as a guest with an empty userid.
		if (playerType.accountType == 1) {
			Memory.Instance.userid = playerType.accountID;
			Memory.Instance.facebookCheck = true;
		} else if (playerType.accountType == 2) {
			Memory.Instance.userid = playerType.accountID;
			Memory.Instance.facebookCheck = true;
		}else {
			Memory.Instance.userid = string.Empty;
			Memory.Instance.facebookCheck = false;
		}
		
		UpdateStart();
	}
	
	void UpdateStart(){
		// The scene must contain an object named Redown_panel; its FSM receives start before the
		// download begins.
		GameObject.Find("Redown_panel").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("start");
		patchStart = true;
		check = false;
		mainPanel.SetActiveRecursively(true);

		// Normally LoadAssetBundles runs with UpdateStart as its callback; when Memory.redown is
		// set, ForceLoadAssetBundles runs instead with no callback. LoadCopyDatabase clears redown
		// afterward.
		if(!Memory.Instance.redown) {
			GetComponent<AssetBundleLoader>().LoadAssetBundles(UpdateStart);
		}else {
			GetComponent<AssetBundleLoader>().ForceLoadAssetBundles();
		}
		
		// loader is assigned before this method returns, so the next Update can read progress from
		// it.
		loader = GetComponent<AssetBundleLoader>();
	}

	void Update(){
		if(patchStart && !check){
			// A null name means no file is loading yet; the labels are left alone, but the
			// completion test below still runs.
			if(loader.GetCurrentLoadingFile_Name() != null){
				char[] delimiter = new char[] {'.'};
				// Only the text before the first dot is shown, e.g. Database.unity3d becomes
				// Database, substituted for /f in text 141.
				string[] vals = loader.GetCurrentLoadingFile_Name().Split(delimiter);
				
				fileName.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(141).Replace("/f", vals[0]);
				// Progress arrives as 0 to 100, and dividing by 100 maps it onto the slider's 0 to
				// 1 range, e.g. 45 gives 0.45.
				PrograssBar.GetComponent<UISlider>().sliderValue = loader.GetCurrentLoadingFile_Progress() / 100.0f;
				fileCount.GetComponent<UILabel>().text = loader.GetLoadedFileNumber() + " / " + loader.GetTotalFileNumberToLoad();
			}
			
			// When the counts match, the database stage starts once; with 0 of 0 files this fires
			// on the first polled frame.
			if(loader.GetLoadedFileNumber() == loader.GetTotalFileNumberToLoad() && !check) {
				LoadCopyDatabase();
				check = true;
			}
		}
	}
	
	void ShowReDownLoadWindow(){
		GameObject iD = Instantiate(redownload, new Vector3(320, 480, -150), Quaternion.identity)as GameObject;
		iD.GetComponent<AgreedReDownload>().mainPanel = gameObject;
	}
	
	public void ReDownLoadAsset (){
		// The button is destroyed and the polling flags reset, so Update tracks the forced run and
		// calls LoadCopyDatabase again when it completes.
		Destroy(redownbtn);
		
		patchStart = true;
		check = false;
		GetComponent<AssetBundleLoader>().ForceLoadAssetBundles();
	}
	
	void LoadCopyDatabase(){
		// redown is cleared here so the next UpdateStart takes the normal LoadAssetBundles path.
		Memory.Instance.redown = false;
		
		GetComponent<AssetBundleLoader>().MarkingBackupSkipAttr();
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Database.unity3d", SetDatabase);

		fileName.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(295);
		// The labels switch from per-file progress to the configuration stage; Update no longer
		// overwrites them because check is set right after this returns.
		fileCount.GetComponent<UILabel>().text = "Configuration";
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.0f;
	}
	
	void SetDatabase(AssetBundle getDBList){
		OwlDataAssetManager dam = OwlDataAssetManager.Instance;
		// DBlist is loaded first because its db_name column names every other table to load from
		// the same bundle; the shop entry is skipped.
		dam.UpdateDB(getDBList, "DBlist");
		
		foreach(string InputString in OwlDataAssetManager.Instance.GetStringDataAll("DBlist", "db_name")){
			if(InputString != "shop") {
				dam.UpdateDB(getDBList, InputString);
			}
		}
		
		// Unload(false) releases the bundle but keeps objects already loaded from it; each bundle
		// below follows the same pattern.
		getDBList.Unload (false);
		
		SetStaticValue();
	}
	
	void SetStaticValue(){
		//>> Link
		Memory.Instance.UpdateLink_ANDROID = OwlDataAssetManager.Instance.FindData( "setting", "name", "UpdateLink_ANDROID")[0]["value"];
		Memory.Instance.UpdateLink_IOS = OwlDataAssetManager.Instance.FindData( "setting", "name", "UpdateLink_IOS")[0]["value"];
		Memory.Instance.ReviewLink_ANDROID = OwlDataAssetManager.Instance.FindData( "setting", "name", "ReviewLink_ANDROID")[0]["value"];
		Memory.Instance.ReviewLink_IOS = OwlDataAssetManager.Instance.FindData( "setting", "name", "ReviewLink_IOS")[0]["value"];

		//>> HEART MESSAGE_v1.7 --------------------
		Memory.Instance.heartMax = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "heartMax_v2")[0]["value"]);
		Memory.Instance.heartGetMax = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "heart_get_max")[0]["value"]);
		
		//>> Drop rate and Item
		Memory.Instance.secretProb = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "secretProb")[0]["value"]);
		
		Memory.Instance.wateringPotMax = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "wateringPotMax")[0]["value"]);
		// WateringTime must be an integer string; it is parsed as int and then widened to double.
		Memory.Instance.WateringTime = System.Convert.ToDouble(System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "WateringTime")[0]["value"]));
		
		Memory.Instance.potLvMax = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "potLV_max")[0]["value"]);
		
		Memory.Instance.month_event_notice = OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_notice")[0]["value"];
		Memory.Instance.month_event_banner = OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_banner")[0]["value"];
		
		Memory.Instance.month_event_notice_android = OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_notice_android")[0]["value"];
		Memory.Instance.month_event_banner_android = OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_banner_android")[0]["value"];
		
		Memory.Instance.nowWildMandrakeId = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_android")[0]["value"]);
		// The kick flag is read only for a positive event id; otherwise month_kick_enable keeps
		// its previous value.
		if(Memory.Instance.nowWildMandrakeId > 0)	Memory.Instance.month_kick_enable = OwlDataAssetManager.Instance.GetDataById( "month_event", "kick", Memory.Instance.nowWildMandrakeId.ToString());
		
		Memory.Instance.month_event_prob1 = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_prob1")[0]["value"]);
		Memory.Instance.month_event_prob2 = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_prob2")[0]["value"]);
		Memory.Instance.month_event_prob3 = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_prob3")[0]["value"]);
		Memory.Instance.month_event_prob4 = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_prob4")[0]["value"]);
		Memory.Instance.month_event_prob5 = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_prob5")[0]["value"]);
		Memory.Instance.month_event_prob6 = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "month_event_prob6")[0]["value"]);
		
		int indexTemp = 0;
		// Keys secretProb_1 to secretProb_4 and their _boost pairs fill array slots 0 to 3.
		for(int i = 0; i < 4; i++)
		{
			indexTemp = i+1;
			Memory.Instance.secretProb_v2[i] = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", string.Format( "secretProb_{0}", indexTemp.ToString()))[0]["value"]);
			Memory.Instance.secretProb_boost[i] = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", string.Format( "secretProb_{0}_boost", indexTemp.ToString()))[0]["value"]);
		}
		
		Memory.Instance.mandprobindex = new List<int>();
		// mandprobindex lists each index 0 to 18 as many times as its weight, e.g. mandprob_0 = 2,
		// mandprob_3 = 1 and all others 0 give [0, 0, 3]. Zero or negative weights add nothing.
		for(int i = 0; i < 19; i++) {
			Memory.Instance.mandprob[i] = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", "mandprob_"+i)[0]["value"]);
			if(Memory.Instance.mandprob[i] > 0) {
				for(int j = 0; j < Memory.Instance.mandprob[i]; j++) {
					Memory.Instance.mandprobindex.Add(i);
				}
			}
		}
		
		// pLv_mRange is filled at indices 1 to 7 from potLv1 to potLv7; index 0 is not written
		// here.
		for(int i = 1; i <= 7; i++) {
			Memory.Instance.pLv_mRange[i] = System.Convert.ToInt32(OwlDataAssetManager.Instance.FindData( "setting", "name", string.Format( "potLv{0}_in_mand_no",i))[0]["value"]);
		}
		
		Memory.Instance.GetMandrakeList = new Dictionary<int, Dictionary<string, string>>();
		// Only rows whose show column equals 1 are kept in the mandrake and illustration lists.
		Memory.Instance.GetMandrakeList = OwlDataAssetManager.Instance.FindData("mandrakeList", "show", "1");
		
		Memory.Instance.GetIllustInfo = new Dictionary<int, Dictionary<string, string>>();
		Memory.Instance.GetIllustInfo = OwlDataAssetManager.Instance.FindData("illustInfo", "show", "1");
		
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.1f;
		
		LoadVoiceData();
	}
	
	void LoadVoiceData(){
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Voice.unity3d", SetVoiceData);
	}
	
	void SetVoiceData(AssetBundle getVoiceData){
		List<string> voiceTemp = OwlDataAssetManager.Instance.GetStringDataAll("mandrakeList", "voice_on");
		// There is one slot per mandrakeList row, in row order, and row i uses clip voice_{i+1},
		// so the first row loads voice_1. Rows whose voice_on is not 1 get null.
		Memory.Instance.mandrakeVoice = new AudioClip[voiceTemp.Count];
		
		for(int i = 0; i < voiceTemp.Count; i++) {
			if(voiceTemp[i] == "1") {
				Memory.Instance.mandrakeVoice[i] = getVoiceData.Load(string.Format("voice_{0}", (i+1))) as AudioClip;
			}else {
				Memory.Instance.mandrakeVoice[i] = null;
			}
		}
		
		getVoiceData.Unload(false);
		
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.2f;
		GetLoadingIllust();
	}
	
	void GetLoadingIllust(){
		// Polling stops here; from this point each stage sets the progress bar directly.
		patchStart = false;
		
		GetIllustID = GetIllustImage();
			
		string illustAsset_Name = string.Format("Illust_{0}.unity3d", GetIllustID);
		
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle(illustAsset_Name, SetLoadIllust);
	}
	
	string GetIllustImage (){
		// The saved illustration id is used if present, otherwise 0, which selects
		// Illust_0.unity3d.
		string illustID = "0";
		
		if(ES2.Exists(Memory.Instance.SavePath + "userillust", 
			msystem.ES2SaveSetting("userillust"))){
			illustID = ES2.Load<string>(Memory.Instance.SavePath + "userillust", 
				msystem.ES2SaveSetting("userillust"));
		}
		
		return illustID;
	}
	
	void SetLoadIllust(AssetBundle tmp_AssetBundle){
		// With id 3 the bundle is Illust_3.unity3d, and the names loaded are illust_normal_3,
		// illust_3 (as a sprite collection), atlas0 and atlas0 material.
		string prefab_illust_normal = string.Format("illust_normal_{0}", GetIllustID);
		string prefab_illust = string.Format("illust_{0}", GetIllustID);
		string atlas = "atlas0";
		string material = "atlas0 material";

		Memory.Instance.loadingillustName = prefab_illust;

		Memory.Instance.loadingillust1 = tmp_AssetBundle.Load(prefab_illust_normal) as GameObject;
		Memory.Instance.loadingillust2 = tmp_AssetBundle.Load(prefab_illust, typeof(tk2dSpriteCollectionData));
		Memory.Instance.loadingillust3 = tmp_AssetBundle.Load(atlas);
		Memory.Instance.loadingillust4 = tmp_AssetBundle.Load(material);
		
		tmp_AssetBundle.Unload(false);
		
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.3f;
		
		GetMandrakeIcon();
	}
	
	void GetMandrakeIcon(){
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Mandrake_icon.unity3d", SetMandrakeIcon);
	}
	
	void SetMandrakeIcon(AssetBundle tmp_AssetBundle){
		Memory.Instance.mandrake_icon_collection = tmp_AssetBundle.Load("book1", typeof(tk2dSpriteCollectionData));
		
		tk2dSpriteCollectionData sd = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
		
		Memory.Instance.mandrake_icon_atlas = new List < object >();
		Memory.Instance.mandrake_icon_mat = new List < object >();
		
		// One atlas and one material are loaded per texture in the book1 collection (atlas0,
		// atlas0 material, atlas1 and so on), so both lists stay index-aligned with sd.textures.
		for(int i = 0; i < sd.textures.GetLength(0); i++) {
			Memory.Instance.mandrake_icon_atlas.Add(tmp_AssetBundle.Load("atlas" + i));
			Memory.Instance.mandrake_icon_mat.Add(tmp_AssetBundle.Load("atlas" + i +" material"));
		}
		
		tmp_AssetBundle.Unload(false);
		
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.4f;
		
		GetIllustIcon();
	}
	
	void GetIllustIcon(){
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Illust_icon.unity3d", SetIllustIcon);
	}
	
	void SetIllustIcon(AssetBundle tmp_AssetBundle){
		Memory.Instance.illust_icon_collection = tmp_AssetBundle.Load("illust_icon", typeof(tk2dSpriteCollectionData));
		Memory.Instance.illust_icon_atlas = tmp_AssetBundle.Load("atlas0");
		Memory.Instance.illust_icon_mat = tmp_AssetBundle.Load("atlas0 material");
		
		tmp_AssetBundle.Unload(false);
		
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.5f;
		
		LoadInterfaceObject();
	}
	
	void LoadInterfaceObject(){
		Memory.Instance.ShopPanel = Resources.Load("shopPanel") as GameObject;

		// The remaining stages run through this object's PlayMaker FSM. The panel loaders below
		// send load_house, load_option, load_mail and finally install_end, each raising the bar by
		// 0.1.
		GetComponent<PlayMakerFSM>().Fsm.Event("load_friend");
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.6f;
	}
	
	void LoadFriendPanel(){
		Memory.Instance.friendPanel = Resources.Load("friends") as GameObject;
		
		GetComponent<PlayMakerFSM>().Fsm.Event("load_house");
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.7f;
	}
	
	void LoadHousePanel(){
		Memory.Instance.housePanel = Resources.Load("house") as GameObject;
		
		GetComponent<PlayMakerFSM>().Fsm.Event("load_option");
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.8f;
	}
	
	void LoadOptionPanel(){
		Memory.Instance.optionPanel = Resources.Load("optionWindow") as GameObject;
		
		GetComponent<PlayMakerFSM>().Fsm.Event("load_mail");
		PrograssBar.GetComponent<UISlider>().sliderValue = 0.9f;
	}
	
	void LoadMailPanel(){
		Memory.Instance.mailPanel = Resources.Load("mailPanel") as GameObject;
		
		GetComponent<PlayMakerFSM>().Fsm.Event("install_end");
		PrograssBar.GetComponent<UISlider>().sliderValue = 1.0f;
	}
}
