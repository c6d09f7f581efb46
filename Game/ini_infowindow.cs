/*
 * Shows a detail window for one placed install item, read from the install_item_v2 table, and
 * offers two paid actions on its running cool-time. ShowWindow must run first, because it caches
 * the ingame controller, the time-bar sprite and the item row that every later step reads.
 * Shortening the cool-time goes UseReduce → ChangeCoolTimeData → ChangeCoolTimeDataComplete.
 * Buying the next tier goes UseUpgrade → SetUpgradeSaveUser → SetUpgradeItem, which share the next
 * tier's row through nextIniItem. On success both refresh the rain or heart-light object for
 * cool-time id 1 or 2, play an effect and destroy the window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using OwlDataAssetComponent;
using OwlCodeExtensions;

public class ini_infowindow : MonoBehaviour
{
	public GameObject Object_name;
	public GameObject Object_discript;
	public GameObject Object_discript_next;
	public GameObject Object_price;
	public GameObject Object_timeText;
	public GameObject Object_timebar;
    public GameObject Reduce_Fx;
    public GameObject Upgrade_btn;
    public GameObject Upgrade_priceTypeIcon;
    public GameObject Upgrade_price;
    public GameObject completeBtn;

    /// <summary>
    /// Rows returned by FindData, keyed by index; only row 0 is ever read, so the id lookup is
    /// expected to match a single item.
    /// </summary>
    private Dictionary<int, Dictionary<string, string>> getIniItemDB = new Dictionary<int, Dictionary<string, string>>();
    /// <summary>
    /// Filled by SetUpgradeSaveUser with the next tier's row and read again by SetUpgradeItem when
    /// the server answers, so the two must run in that order.
    /// </summary>
    private Dictionary<int, Dictionary<string, string>> nextIniItem = new Dictionary<int, Dictionary<string, string>>();
    private ingame _main;
	
	private DateTime coolTimeStart;
	private DateTime coolTime;
	private DateTime nTime;
	private TimeSpan cTime;
	/// <summary>
	/// Pixel width of the time bar, kept between 24 and 450.
	/// </summary>
	private int totalTime;
	private tk2dSlicedSprite _timebar;

    /// <summary>
    /// Star cost of finishing the cool-time, parsed once in ShowWindow and reused for both the
    /// balance check and the server request.
    /// </summary>
    private int reduce_price;

    public void ShowWindow(int ini_id)
    {
        _main = GameObject.Find("main").gameObject.GetComponent( typeof(ingame) ) as ingame;
        _timebar = Object_timebar.GetComponent( typeof(tk2dSlicedSprite) ) as tk2dSlicedSprite;
  
        getIniItemDB = OwlDataAssetManager.Instance.FindData("install_item_v2", "id", ini_id.ToString());
        // Runs before the labels are filled. If the cool-time has already ended, ShowTimeValue
        // calls CloseWin here. Unity's Destroy takes effect at the end of the frame, so the rest
        // of this method still runs.
        LoadCoolTimeData();

        Object_name.GetComponent<UISysFontLabel>().Text = getIniItemDB[0]["name"];
        // Table text marks line breaks with the two characters "/n", which are swapped for the
        // platform newline.
        Object_discript.GetComponent<UISysFontLabel>().Text = getIniItemDB[0]["discript"].Replace("/n", System.Environment.NewLine);
 
        reduce_price = getIniItemDB[0]["reduce_price"].ToInt();
        Object_price.GetComponent<UILabel>().text = reduce_price.ToString();        

        // Hidden first, so it appears only for an item with no next tier whose reduce_price_type
        // is not "0".
        completeBtn.SetActiveRecursively(false);             
        // An upgrade value of "0" marks an item with no next tier; any other value is the next
        // tier's id, used below to fetch its description.
        if( getIniItemDB[0]["upgrade"] == "0")
        {

            if( getIniItemDB[0]["reduce_price_type"] != "0")
            {                
                completeBtn.SetActiveRecursively(true);
            }

            Upgrade_btn.SetActiveRecursively(false);
            Object_discript_next.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(90);
        }
        else
        {
            string next_discript = OwlDataAssetManager.Instance.GetDataById("install_item_v2","discript", getIniItemDB[0]["upgrade"]);
            Object_discript_next.GetComponent<UISysFontLabel>().Text = next_discript.Replace("/n", System.Environment.NewLine);
            Upgrade_price.GetComponent<UILabel>().text = getIniItemDB[0]["up_price"];
            // An up_price_type of "1" selects the coin icon; every other value, including "2",
            // selects the other icon.
            if( getIniItemDB[0]["up_price_type"] == "1")
            {
                Upgrade_priceTypeIcon.GetComponent<UISprite>().spriteName = "UI_coin_so";
            }
            else
            {
                Upgrade_priceTypeIcon.GetComponent<UISprite>().spriteName = "UI_eru_so";
            }
        }        

        // The PlayMaker state machine on this object receives "showWin" only after all labels are
        // set.
        gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
    }

    private void CloseWin(){
        // Plays the cancel sound and destroys the whole window object; the effect methods also
        // call this after a successful purchase.
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();   
        Destroy(gameObject);
    }

    //------------------------------------------------------
	// 쿨타임정보를 불러온다
	//------------------------------------------------------
	void LoadCoolTimeData(){
		// The returned array holds the start time at index 1 and the end time at index 2 as
		// parseable strings. A null result means there is no cool-time row, so the time text and
		// bar keep their prefab values.
		string[] getCoolTimeInfo = msystem.LoadCoolTime( getIniItemDB[0]["cooltimeid"].ToInt());
		
		if(getCoolTimeInfo != null){
			coolTimeStart = DateTime.Parse( getCoolTimeInfo[1] );			
			coolTime = DateTime.Parse( getCoolTimeInfo[2] );
			ShowTimeValue();
		}
	}

    //------------------------------------------------------
	// 시간표를 보여준다
	//------------------------------------------------------
	void ShowTimeValue(){
		// Within this class ShowTimeValue runs only from LoadCoolTimeData, so the text and bar
		// show the moment the window opened.
		nTime = DateTime.Now;
		cTime = coolTime.Subtract(nTime);
		// A remainder that has run out or is exactly zero closes the window instead of drawing it.
		if(cTime.TotalSeconds <= 0)
        {
			CloseWin();
		}
        else
        {
			TimeSpan tTime = coolTime.Subtract(coolTimeStart);
			// Only Hours, Minutes and Seconds are shown, so a remainder of one day or more loses
			// its days part: 25 h 5 m reads 01:05:00.
			Object_timeText.GetComponent<UISysFontLabel>().Text =  string.Format("{0:D2}:{1:D2}:{2:D2}",  cTime.Hours, cTime.Minutes, cTime.Seconds);
			// The width is 24 plus the elapsed fraction of 426 pixels. Example: 600 s total with
			// 150 s left gives 450/600 = 0.75, and 0.75 × 426 = 319.5, which floors to 319 for a
			// width of 343.
			totalTime = Mathf.FloorToInt ( (System.Convert.ToSingle(tTime.TotalSeconds - cTime.TotalSeconds) / System.Convert.ToSingle(tTime.TotalSeconds)) * 426 ) + 24;
			// Clamp to 24..450 for a clock that is set before the start time, which makes the
			// fraction negative.
			if(totalTime > 450){
				totalTime = 450;
			}
			else if(totalTime < 24){
				totalTime = 24;
			}
			_timebar.dimensions = new Vector2(totalTime, 24);
		}
	}

    //------------------------------------------------------
	// 감속버튼
	//------------------------------------------------------	
	void UseReduce(){
		// User data is an int array; index 2 is the star balance, the same slot
		// ChangeCoolTimeDataComplete updates with result.star.
		int[] UserInfo = msystem.LoadUserData();
		int userStar = UserInfo[2];
		
		// With enough stars the connection overlay is shown and the request is sent; with too few
		// the alert sound plays and shop page 2 opens.
		if(userStar >= reduce_price){
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
            _main.ShowConnectionSever();
            ChangeCoolTimeData();            
        }
        else
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            _main.GoShop(2);
		} 
    }

    void ChangeCoolTimeData(){
        // The request carries the cool-time id, the item id and the star price, with money "0".
        // The balances set afterwards come from the server result.
        string url =  Memory.Instance.serverUrl+"ajax_ReduceCoolTime.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("user_key",Memory.Instance.userkey);
		req_param.Add("uuid",Memory.Instance.uuid);		
        req_param.Add("id",getIniItemDB[0]["cooltimeid"]);		
		req_param.Add("item_id",getIniItemDB[0]["id"]);
		req_param.Add("star",reduce_price.ToString());
        req_param.Add("money","0");       
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ReduceCoolTimeResult>( url,req_param,ChangeCoolTimeDataComplete, Fail_ChangeCoolTimeData);
    }
    void Fail_ChangeCoolTimeData(int result, string msg)
    {      
        // On failure the overlay is hidden and alert 38 is shown, and the window stays open for
        // another try.
        _main.HideConnectionSever();
        _main.Alert(38);
    }
    void ChangeCoolTimeDataComplete(ReduceCoolTimeResult result){

          _main.HideConnectionSever();
          if(result.is_success)
          {
              // Slots 1 and 2 of user data receive the money and star values returned by the
              // server.
              _main.ChangeUserData(result.money, false, 1);
              _main.ChangeUserData(result.star, false, 2);            
              // Stores the cool-time for result.id against result.item_id locally, so the in-game
              // object reads the new state when it refreshes.
              msystem.SetCoolTime(result.id, result.item_id.ToString());           
              //rain이면
              switch(result.id)
              {
                  // Id 1 is the rain object and id 2 the heart light; each branch closes the
                  // window, and any other id leaves it open.
                  case 1:{
                      ShowRainFx();
                      break;         
                  }

                  case 2:{
                      ShowHeartFx();
                      break;
                  }
              }
          }
          else
          {
              _main.Alert(38);
          }
    }   
    

    void ShowRainFx()
    {
        // Finds the scene object named RainBtn; the effect spawns 200 units below it and 10 lower
        // in z.
        GameObject rainSystem = GameObject.Find("RainBtn").gameObject;
        Vector3 fxPos = rainSystem.transform.position;
        fxPos.y -= 200;
        fxPos.z -= 10;
       
        // SetRain rereads cool-time 1, so the button picks up the new item image and time bar.
        rainSystem.GetComponent<main_rainSystem>().SetRain();
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
        Instantiate(Reduce_Fx, fxPos, Quaternion.identity);
        CloseWin();              
    }

    void ShowHeartFx()
    {
        GameObject heartLight = GameObject.Find("HeartLight").gameObject;
        Vector3 fxPos = heartLight.transform.position;
        fxPos.y -= 200;
        fxPos.z -= 10;
       
        // SetInstallItem reloads the heart light's cool-time row and item, the same refresh that
        // follows a heart claim.
        heartLight.GetComponent<main_heartLight>().SetInstallItem();
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
        Instantiate(Reduce_Fx, fxPos, Quaternion.identity);
        CloseWin();
    }

    void UseUpgrade()
    {
        int[] UserInfo = msystem.LoadUserData();
        // up_price_type serves both as the user-data index and as the shop page: 1 is money and 2
        // is stars, matching the slots updated in SetUpgradeItem.
        int payType = getIniItemDB[0]["up_price_type"].ToInt();
        int price = getIniItemDB[0]["up_price"].ToInt();
        int userPay = UserInfo[payType];		

		if(userPay >= price){
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
            _main.ShowConnectionSever();           
            SetUpgradeSaveUser();
        }
        else
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            _main.GoShop(payType);
		} 
    }

    //------------------------------------------------------
	// 업그레이드
	//------------------------------------------------------
    void SetUpgradeSaveUser(){    
        // The next tier's row is fetched here; its cooltimeid and id go into the request so the
        // server records the new tier.
        nextIniItem = OwlDataAssetManager.Instance.FindData("install_item_v2", "id", getIniItemDB[0]["upgrade"]);

        string url =  Memory.Instance.serverUrl+"ajax_ChangeCoolTimeInfo_v2.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("user_key",Memory.Instance.userkey);
		req_param.Add("uuid",Memory.Instance.uuid);		
        req_param.Add("id",nextIniItem[0]["cooltimeid"]);		
		req_param.Add("item_id",nextIniItem[0]["id"]);
		req_param.Add("key_category",((int)ChangeCoolTimeKeyCategoryType.ITEM_ID).ToString());
        // Type "1" charges up_price as money and type "2" charges it as stars; the other currency
        // is sent as "0".
        if(getIniItemDB[0]["up_price_type"] == "1")
        {
            req_param.Add("money",getIniItemDB[0]["up_price"]);        
            req_param.Add("star","0");   
        }
        else if(getIniItemDB[0]["up_price_type"] == "2")
        {
            req_param.Add("money","0");        
            req_param.Add("star",getIniItemDB[0]["up_price"]);   
        }
        req_param.Add("endtime","0");        
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ChangeCoolTimeInfoResult>( url,req_param,SetUpgradeItem, Fail_SetUpgradeSaveUser);

    }

    void Fail_SetUpgradeSaveUser(int result, string message)
    {
        _main.HideConnectionSever();
        _main.Alert(38);
    }

    void SetUpgradeItem(ChangeCoolTimeInfoResult result){

          _main.HideConnectionSever();
          if(result.is_success)
          {
            // Saves the new tier's id for the cool-time with "0" for both time fields; the refresh
            // through ShowRainFx or ShowHeartFx then reads this row.
            msystem.SaveCoolTimeFromServer(result.id, "0","0", nextIniItem[0]["id"]);                 
            _main.ChangeUserData(result.money, false, 1);
            _main.ChangeUserData(result.star, false, 2);

            //rain이면
              switch(result.id)
              {
                  case 1:{
                      ShowRainFx();
                      break;         
                  }

                  case 2:{
                      ShowHeartFx();
                      break;
                  }
              }
          }
      
    }   
}
