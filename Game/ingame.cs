/*
 * Runs the main in-game screen as a Unity MonoBehaviour. It fills the coin, eru and heart labels
 * from the saved user data array, loads an effect asset bundle and gives its sprite collection to
 * each flower, then chains server calls. The bundle callback starts the mail-count request, and
 * its result either reloads user properties or goes straight to the daily-reward check, which
 * opens the reward window only while today's reward is unclaimed. Currency and heart changes edit
 * that array by index (1 coin, 2 eru, 7 heart points, 8 hearts) and save it back. Popups are
 * created at the camera position offset by 320, 480.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using OwlCodeExtensions;

public class ingame : MonoBehaviour
{	
	public GameObject	coinObj;
	public GameObject	eruObj;
	public GameObject	heartPtObj;
	public GameObject	heartExpObj;
	
	private UILabel	_cointext;
	private UILabel _erutext;
	private UILabel _heartText;
	private UILabel _heartExpText;
	
	public GameObject	heartObj;
	private UISlider	_heartGage;
	
	public GameObject	potParticle;
	public GameObject	showCoin;
	public GameObject	alertWinFlower;
	public GameObject	newMandrake;
	
	public GameObject	FlowerWaitFx;
	public GameObject	rainFx;
	
	public GameObject	NoTouchPanel;
	
	public GameObject	connectSeverOBJ;
	/// <summary>
	/// Holds only the most recent overlay from ShowConnectionSever; HideConnectionSever destroys
	/// just this instance.
	/// </summary>
	private GameObject	connectObj;

	public GameObject	loadingScreen;
	public GameObject	goShopWin;
	
	/// <summary>
	/// Copies of indices 1, 2 and 8 of the user data array, taken in ShowUserData.
	/// </summary>
	private int	usercoin	=0;
	private int	usereru		=0;
	private int	userhtp		=0;

	public GameObject	flowerInfoWin;
	public GameObject	flowerGrowFx;
	public GameObject	flowerWaterFx;
	public GameObject	flowerCompFX;
	public GameObject	flowerSeedFx;
	public GameObject	heartBuyFX;
	public GameObject	heartMoveFX;
	
	public GameObject	tutoWin;
	
	public GameObject	mandrakeDetailObj;
	public GameObject	illustObj;
	public GameObject	StoryLoading;
	
	public GameObject[]		flowers;
	
	public GameObject		MailCount1;
	public GameObject		MailCount2;
	
	public GameObject		GetMailAlert;
	
	public GameObject		BuyFlowerPanel;
	
	//일일보상창
	public GameObject	DailyRewardWindow;

    /// <summary>
    /// Set together in SetMandrakeFx; the flag lets UnloadMandrakeFx unload only a bundle that was
    /// actually stored.
    /// </summary>
    AssetBundle get_AssetBundle;
    bool nowLoadAssetBundle;
    /// <summary>
    /// Counts consecutive request failures and is reset only in CheckMailCount.
    /// </summary>
    int connect_count;
    /***********************************************
     * 
     * 초기 설정
     * 
     ***********************************************/
    void Awake()
    {
		AdMobAndroid.destroyBanner();
		
		// Awake runs before any Start, so these Memory values are set before the screen begins
		// loading.
		Memory.Instance.mCate	=	msystem.GetMandRakeCate();
		Memory.Instance.mdataKey = msystem.GetMandRakeId();
    }

    /**********************************************
     * 
     * 초기화 및 설정
     * 
     **********************************************/
	
    void Start()
    {
		GetComponent<scr_AdPopcorn>().SetUserID( Memory.Instance.uuid );
		
		_heartGage	=	heartObj.transform.FindChild("heart_gage").gameObject.GetComponent<UISlider>();

		_cointext	=	coinObj.GetComponent<UILabel>();
		_erutext	=	eruObj.GetComponent<UILabel>();
		_heartText	=	heartPtObj.GetComponent<UILabel>();
		_heartExpText	=	heartExpObj.GetComponent<UILabel>();
		
		heartObj.transform.FindChild("ht_max").gameObject.GetComponent<UISysFontLabel>().Text = string.Format("MAX {0}", Memory.Instance.heartGetMax);

		// Must come after the label lookups above, because ShowUserData writes to those labels.
		ShowUserData();
		
		// The flag is cleared after the alert so it appears only once.
		if(Memory.Instance.ShowAchieve==true) {
			Alert(260);
			Memory.Instance.ShowAchieve	=	false;
		}
		
		GetMandrakeFx();
    }
	
	/*******************
	 * 
	 * 유니티 이펙트 번들 로딩
	 * 
	 *******************/
	public void GetMandrakeFx() {
		Memory.Instance.fromScene	=	"main";
		// The overlay stays up until SetMandrakeFx hides it after the bundle loads.
		ShowConnectionSever();
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Mandrake_Fx.unity3d", SetMandrakeFx);
	}
	
	void SetMandrakeFx(AssetBundle tmp_AssetBundle)
	{
		Memory.Instance.mandrake_fx_collection	=	tmp_AssetBundle.Load("Fx_Mandrake", typeof(tk2dSpriteCollectionData));
		tk2dSpriteCollectionData temp	=	Memory.Instance.mandrake_fx_collection as tk2dSpriteCollectionData;
		
		Memory.Instance.mandrake_fx_atlas		=	new List<object>();
		Memory.Instance.mandrake_fx_mat			=	new List<object>();
		
		// One atlas and one material are loaded per texture of the collection; with 3 textures the
		// names are atlas0 to atlas2 and atlas0 material to atlas2 material.
		for(int i=0; i < temp.textures.GetLength(0); i++) {
			Memory.Instance.mandrake_fx_atlas.Add(tmp_AssetBundle.Load( string.Format("atlas{0}", i) ));
			Memory.Instance.mandrake_fx_mat.Add(tmp_AssetBundle.Load( string.Format("atlas{0} material", i) ));
		}
		
		// Every entry in flowers must carry a flower component, because each one gets the loaded
		// collection.
		for(int i=0; i < flowers.GetLength(0); i++) {
			flowers[i].GetComponent<flower>().col = temp;
		}
		get_AssetBundle = tmp_AssetBundle;
		nowLoadAssetBundle = true;
		HideConnectionSever();
		
		// The server chain starts only after the bundle has loaded.
		MainCheckMail();
	}
	
	public void MainCheckMail() {
		string url	=	Memory.Instance.serverUrl + "ajax_GetMailCount_v2.aspx";
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("uuid", Memory.Instance.uuid );
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<MailInfo>(url, parameters, CheckMailCount, Fail_MainCheckMail);
	}
	
	/// <summary>
	/// Retries at once, up to four times; the fifth failure in a row shows the connection alert.
	/// </summary>
	void Fail_MainCheckMail(int result, string message) {
		++connect_count;
		if(connect_count < 5) {
			// The counter is reset only on success, so once it reaches 5, later failures alert at
			// once without retrying. Reward-list failures also land here and retry the mail check,
			// not the reward list.
			MainCheckMail();
		} else {
			Alert(38, null);
		}
	}
	
	void CheckMailCount(MailInfo mcount) {
		connect_count = 0;
		// Both badges show the same unreceived count and are hidden when it is zero or below.
		if(mcount.item_not_recv_count>0) {
			MailCount1.SetActiveRecursively(true);
			MailCount2.SetActiveRecursively(true);
			MailCount1.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = mcount.item_not_recv_count.ToString();
			MailCount2.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = mcount.item_not_recv_count.ToString();
		} else {
			MailCount1.SetActiveRecursively(false);
			MailCount2.SetActiveRecursively(false);
		}
		
		// DRestTime is the local time when the next day starts. Once it has passed, fresh daily
		// values are fetched; otherwise the cached DRewardRecv is checked with no XML.
		if(Memory.Instance.DRestTime < System.DateTime.Now) {
			ReloadUserProperties();
		} else {
			CheckDailyReward();
		}
	}
	
	public void ReloadUserProperties() {
		string url	=	Memory.Instance.serverUrl + "ajax_GetUserProperties_v2.aspx";
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("uuid", Memory.Instance.uuid );
		parameters.Add("user_key", Memory.Instance.userkey );
		
		// The second callback is MainCheckMail itself rather than Fail_MainCheckMail, so that path
		// does not touch connect_count.
		GetComponent<HttpRequester>().Request_Form(url, parameters, CheckDailyReward, MainCheckMail);
	}
	
	/// <summary>
	/// Called with null when the day has not rolled over, so only the cached values are used.
	/// </summary>
	void CheckDailyReward(XmlDocument xmldata=null) {
		if(xmldata!=null) {
			Memory.Instance.DDayCount			=	xmldata.SelectNodes("//consecutive_play_day").Item(0).InnerText.ToInt();
			Memory.Instance.DRewardRecv			=	xmldata.SelectNodes("//daily_reward_recv_today").Item(0).InnerText.ToInt();
			// Seconds remaining are turned into a local deadline; a value of 3600 puts DRestTime
			// one hour from now.
			Memory.Instance.DRestTime			=	System.DateTime.Now.AddSeconds( xmldata.SelectNodes("//left_next_day_per_second").Item(0).InnerText.ToDouble() );
			Memory.Instance.usernick	=	xmldata.SelectNodes("//nickname").Item(0).InnerText;
		}
		
		// Zero means today's reward has not been received, so the list is fetched and the window
		// opened.
		if(Memory.Instance.DRewardRecv==0) {
			LoadDailyRewardList();
		}
	}
	
	void LoadDailyRewardList() {
		string url	=	Memory.Instance.serverUrl + "ajax_GetDailyRewardList.aspx";
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("version", "0" );
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<DailyRewardList>(url, parameters, LoadDailyRewardListResult, Fail_MainCheckMail);
	}
	
	void LoadDailyRewardListResult(DailyRewardList result) {
		// Entries are keyed by list position 0 to n-1, not by their day field, and every value is
		// stored as a string.
		Dictionary<int, Dictionary<string, string>> Rewardlist = new Dictionary<int, Dictionary<string, string>>();
		if(result.result==(int)GlobalConsts.ErrorNumber.Success) {
			for(int i=0; i<result.rewardList.Count; i++) {
				Dictionary<string, string> Rewarddata = new Dictionary<string, string>();
				
				Rewarddata.Add("day", result.rewardList[i].day.ToString());
				Rewarddata.Add("item_id", result.rewardList[i].item_id.ToString());
				Rewarddata.Add("item_type", result.rewardList[i].item_type.ToString());
				Rewarddata.Add("item_count", result.rewardList[i].item_count.ToString());
				
				Rewardlist.Add(i, Rewarddata);
			}
			
			// The window opens only on Success; any other result shows nothing. Its position is
			// fixed rather than taken from the camera.
			GameObject reward_win	=	Instantiate(DailyRewardWindow, new Vector3(320f, 480f, -450f), Quaternion.identity) as GameObject;
			reward_win.GetComponent<daily_reward_main>().StartWindow(Rewardlist);
		}
	}
	
	//디스트로이
	public void UnloadMandrakeFx() {
        if (nowLoadAssetBundle)
        {
            // Unload(true) also destroys the objects loaded from the bundle, including the
            // collection and atlases kept in Memory.
            get_AssetBundle.Unload(true);
            nowLoadAssetBundle = false;
        }
        
	}
	
	/*********************
	 *
	 * 유저에서 획득 재화 표시
	 *
	 *********************/
	public void ShowUserData() {
		int[]	getUserdata	=	msystem.LoadUserData();
		// With fake false, ChangeHeart carries any overflow and refreshes the gauge, but the
		// adjusted array is not saved here.
		getUserdata	=	ChangeHeart(getUserdata, false);
		
		usercoin	=	getUserdata[1];
		usereru		=	getUserdata[2];
		userhtp		=	getUserdata[8];
		
		//획득시 표시
		_cointext.text	=	usercoin.ToString();
		_erutext.text	=	usereru.ToString();
		_heartText.text	=	userhtp.ToString();
		
		// At or above heartGetMax the progress label shows MAX instead of points.
		if(getUserdata[8]>=Memory.Instance.heartGetMax) {
			_heartExpText.text	=	"MAX";
		} else {
			_heartExpText.text	=	string.Format("{0}/{1}", getUserdata[7], Memory.Instance.heartMax);
		}
	}

	/********************
	 *
	 * 하트 획득시 계산
	 *
	 *******************/
	public int[] CalcHeart(int heartpt) {
		// Returns a computed array without saving it or touching the UI.
		int[]	getval		=	msystem.LoadUserData();

		int		heart_max	=	Memory.Instance.heartMax;
		// At most one heart is added per call: with heart_max 100, points 80 and heartpt 50 give
		// 130, then one heart and 30 points; heartpt 250 would leave 230 points.
		if(getval[8]<Memory.Instance.heartGetMax) {
			getval[7]	+=	heartpt;
			if(getval[7]>=heart_max) {
				getval[8]++;
				getval[7]	-=	heart_max;
			}
		}
		
		return getval;
	}
	
	//코인, 에루 획득시 표시 <획득이면 true>
	public void ChangeUserData(int coin, bool plus, int type, bool fake = false) {
		int[]	getval	=	msystem.LoadUserData();
		
		if(plus==true) {
			// type is used directly as the array index.
			getval[type]	+=	coin;
		} else {
			getval[type]	-=	coin;
		}
		
		// fake only suppresses label updates; the array is still changed and saved below.
		switch(type) {
			case 1:
				if(fake==false) { _cointext.text	=	getval[1].ToString() ; }
				break;
			case 2:
				if(fake==false) { _erutext.text		=	getval[2].ToString() ; }
				break;
			// Indices 7 and 8 go through ChangeHeart so points can carry into or out of the heart
			// count; any other index is only saved.
			case 7:
				getval		=	ChangeHeart(getval, fake);
				break;
			case 8:
				getval		=	ChangeHeart(getval, fake);
				break;
		}
		
		msystem.SaveUserData(getval);
	}
	
	//하트 변경
	public int[] ChangeHeart(int[] point, bool fake) {
		int heart_max	=	Memory.Instance.heartMax;
		
		// Only one carry step is done. With heart_max 100, 120 points become 20 and one extra
		// heart, while -30 points become 70 and one heart fewer.
		if(point[7]>=heart_max) {
			if(!msystem.CheckTutoData(1)) {
				// The tutorial opens on the first carry while tutorial 1 is not marked done.
				ShowTutoWin(2000);
			}
			point[8]++;
			point[7]	-=	heart_max;
			
			// The sound and effect play even when fake is true.
			HeartFxShow();
		} else if(point[7]<0) {
			point[8]--;
			point[7]	=	(heart_max + point[7]);
		}
		
		float gage_position		=	Memory.Instance.heart_gage;
		float heartptChange		=	0f;
		
		// At the cap the gauge is set from the stored heart_gage value; otherwise it is the point
		// ratio, such as 25 of 100 giving 0.25, and zero or fewer points leave it at 0.
		if(point[8]>=Memory.Instance.heartGetMax) {
			if(fake==false) { 
				_heartText.text		=	point[8].ToString();
				_heartExpText.text	=	"MAX";
				_heartGage.sliderValue	=	gage_position;
			}
		} else {
			if(point[7]>0) {
				heartptChange		=	(float)point[7] / (float)heart_max;
			}
			if(fake==false) { 
				_heartText.text		=	point[8].ToString();
				_heartExpText.text	=	string.Format("{0}/{1}", point[7], heart_max);
				_heartGage.sliderValue	=	heartptChange;
			}
		}
		
		return point;
	}
	
	//하트 이펙트 발동
	public void HeartFxShow() {
        GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().GetHeartSE ();
		// Spawned at a fixed world position, not relative to the camera.
		Instantiate(heartBuyFX, new Vector3(196, 906, -250), Quaternion.identity);
	}
	
	//스크린 튜토리얼 창 출력
	public void ShowTutoWin(int loadTutoID) {
		Vector3	campos	=	GameObject.Find("Camera").gameObject.transform.position;
		GameObject tutowin = Instantiate(tutoWin, new Vector3(campos.x+320f, campos.y+480f, -380f), Quaternion.identity) as GameObject;
		tutorial_main tuto_win_script	=	tutowin.GetComponent<tutorial_main>();
		// The tutorial ID and type must be set before ShowTutorial reads them.
		tuto_win_script.tutoID			=	loadTutoID;
		tuto_win_script.tutoType		=	1;
		tuto_win_script.ShowTutorial();
	}
	
	/********************
	 * @desc 알림메세지
	 *
	 * @param textid(int)
	 * @return null
	 ********************/
	public void Alert(int textID, string spc=null) {
		string getMsg	=	string.Empty;
		// When spc is given it replaces the text lookup, and textID is ignored.
		if(spc!=null) {
			getMsg		=	spc;
		} else {
			getMsg		=	msystem.TextLoad (textID);
		}
		Vector3	campos	=	GameObject.Find("Camera").gameObject.transform.position;
		GameObject alertObj = Instantiate(alertWinFlower, new Vector3(campos.x+320, campos.y+480, -500), Quaternion.identity) as GameObject;
		alertObj.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>().Text = getMsg;
	}
	
	public void GoShop(int priceType) {
		Vector3	campos	=	GameObject.Find("Camera").gameObject.transform.position;
		
		GameObject new_shopWin= Instantiate(goShopWin, new Vector3(campos.x+320, campos.y+480, -500), Quaternion.identity) as GameObject;
		// priceType must be set before ShowWin.
		new_shopWin.GetComponent<movetoscene>().priceType	=	priceType;
		new_shopWin.GetComponent<movetoscene>().ShowWin();
	}
	
	//서버통신중
	public void ShowConnectionSever() {
		Vector3	campos	=	GameObject.Find("Camera").gameObject.transform.position;
		connectObj	=	Instantiate(connectSeverOBJ, new Vector3(campos.x+320, campos.y+480, -600), Quaternion.identity) as GameObject;
	}
	
	public void HideConnectionSever() {
		Destroy(connectObj);
	}
	
	public void ShowGetItemAlert(string setmsg) {
		Vector3	campos	=	GameObject.Find("Camera").gameObject.transform.position;
		GameObject getAlert = Instantiate(GetMailAlert, new Vector3(campos.x+320f, campos.y+480f, -450f), Quaternion.identity) as GameObject;
		GameObject gotext	=	getAlert.transform.FindChild("background_0").gameObject.transform.FindChild("name").gameObject;
		gotext.GetComponent<UISysFontLabel>().Text	=	setmsg;
		// The FSM start event is sent after the text is set, so the alert plays with its message
		// in place.
		getAlert.GetComponent<PlayMakerFSM>().Fsm.Event("start");
		
        GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().LevelUpSE ();
	}
	
	public void SaveTutorialData(int tutoid) {
		ShowConnectionSever();
		
		string url	=	Memory.Instance.serverUrl + "ajax_IncTutorialValue.aspx";
		
		Dictionary<string, string> parameters	=	new Dictionary<string, string>();
		parameters.Add( "user_key", Memory.Instance.userkey	);
		parameters.Add( "uuid", Memory.Instance.uuid );
		parameters.Add( "tutorial_key", Memory.Instance.LoadTutoData.GetTableKey(tutoid).ToString() );
		parameters.Add( "tutorial_id", tutoid.ToString() );
		parameters.Add( "tutorial_current_value", Memory.Instance.LoadTutoData.Get(tutoid).ToString() );
		
		// The local save happens before the request, so a failed request keeps the local mark;
		// the failure handler hides the overlay and shows the connection alert.
		msystem.SaveTutoData(tutoid, 1);
		
		// Read after SaveTutoData, so the server receives both the value before the save and the
		// value after it.
		parameters.Add( "tutorial_next_value", Memory.Instance.LoadTutoData.Get(tutoid).ToString() );
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<TutorialIncValueResult>(url, parameters, SaveTutorialComplete, Fail_SaveTutorialData);
	}
	
	void Fail_SaveTutorialData(int result, string msg) {
		HideConnectionSever();
		Alert(38, null);
	}
	
	void SaveTutorialComplete(TutorialIncValueResult result) {
		if( result.result == (int)GlobalConsts.ErrorNumber.Success ) {
			Debug.Log("SaveTutorialComplete");
		} else {
			Debug.Log("SaveTutorialFail");
		}
		// The overlay is hidden on any result; a non-success result is only logged.
		HideConnectionSever();
	}

	public void BuyFlowerPos(int getid, int[] pricedata, int pot_id, GameObject flowerObj) {
		// Spawned at a fixed position, not relative to the camera; the panel receives the price
		// data and the flower object to act on.
		GameObject buyFlower_win	=	Instantiate(BuyFlowerPanel, new Vector3(320f, 480f, -400f), Quaternion.identity) as GameObject;
		buyFlower_win.GetComponent<flowerBuyPanel>().StartView(getid, pricedata, pot_id, flowerObj);
	}
}
