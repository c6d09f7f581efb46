/*
 * Drives the heart-light install item, a scene object that fills over a cool-time and, once full,
 * can be tapped to claim hearts. SetInstallItem reads the cool-time row for cooltime_id: with a
 * row it loads the item and shows the heart icon, and without one it switches to buy mode. While
 * nowFull is false, Update calls ShowTimeIcon every frame to compare the end time with the clock;
 * once the time has expired it sets resetOk and stops polling. A tap then claims hearts through
 * the server, after which SetInstallItem reloads and polling resumes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class main_heartLight : MonoBehaviour {

    public int cooltime_id;
    public GameObject buy_icon;
    public GameObject heart_icon;
		
	private float totalsize;
	private DateTime rainTime;
	private DateTime nTime;
	private TimeSpan cTime;
	private tk2dBaseSprite _hearticon;
	
	/// <summary>
	/// True when no cool-time row exists; ShowTimeIcon then does nothing and taps open the buy
	/// window.
	/// </summary>
	private bool buynow;
	/// <summary>
	/// Set once the end time has passed, so a tap claims hearts instead of opening the info window.
	/// </summary>
	private bool resetOk;
	/// <summary>
	/// Stops the per-frame polling; only the loaded branch of SetInstallItem clears it.
	/// </summary>
	private bool nowFull;
    /// <summary>
    /// Cool-time row: index 2 is the end time and index 3 the install item id.
    /// </summary>
    private string[] loadHeartLight;

    private Dictionary<int, Dictionary<string, string>> getIniItemDB = new Dictionary<int, Dictionary<string, string>>();
    private ingame _main;

	/// <summary>
	/// Last sprite name applied to the heart icon, so spriteId is looked up only when the state
	/// changes rather than on every frame.
	/// </summary>
	string prev_iconName;
	void Start(){
       
       _main = GameObject.Find("main").gameObject.GetComponent( typeof(ingame) ) as ingame;                 
       SetInstallItem();       
	}

    public void SetInstallItem()
    {
        buynow = false;
        loadHeartLight = msystem.LoadCoolTime(cooltime_id);
        
        if(loadHeartLight != null){
            getIniItemDB = OwlDataAssetManager.Instance.FindData("install_item_v2", "id", loadHeartLight[3]);            
            nowFull = false;
            buy_icon.SetActiveRecursively(false);
            heart_icon.SetActiveRecursively(true);         
            _hearticon = heart_icon.GetComponent( typeof(tk2dBaseSprite) ) as tk2dBaseSprite;            
            SetHeartLight();
       }
        else
        {
           buynow = true;
           buy_icon.SetActiveRecursively(true);
           heart_icon.SetActiveRecursively(false);
       }       
    }

	//------------------------------------------------------
	// 하트라이트 설정
	//------------------------------------------------------	
	public void SetHeartLight(){      
        // Only the end time is parsed; no progress bar is drawn for the heart light.
        rainTime = DateTime.Parse(loadHeartLight[2]);
                
        string itemImage = getIniItemDB[0]["image"];
        // The object's own sprite is set to the image named in the item's table row.
        GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(itemImage);
        ShowTimeIcon();
	}

	//------------------------------------------------------
	// 시간표를 보여준다
	//------------------------------------------------------
	void ShowTimeIcon(){
		if(buynow==false)
        {
			nTime = DateTime.Now;
			cTime = rainTime.Subtract(nTime);			
			if(cTime.TotalSeconds <= 0)
            {				
				resetOk = true;
				nowFull = true;                
                // The PlayMaker machine gets "next" only once, because nowFull is set just before
                // and Update then stops calling this method.
                GetComponent<PlayMakerFSM>().Fsm.Event("next");
                if(prev_iconName!="UI_heartlight_heart")
                {
                    prev_iconName = "UI_heartlight_heart";
                    _hearticon.spriteId = _hearticon.GetSpriteIdByName(prev_iconName);                    
                }
			}
            else
            {               
                if(prev_iconName!="UI_heartlight_heart_s")
                {
                    prev_iconName = "UI_heartlight_heart_s";
                    _hearticon.spriteId = _hearticon.GetSpriteIdByName(prev_iconName);                    
                }                
				resetOk = false;
			}
		}
	}
    
    void Update(){
		if(!nowFull){
			ShowTimeIcon();
		}
	}
     
    void ShowHeartMax()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
        // Text 340 contains a /c token, which is replaced with the heart limit.
        string cmsg = msystem.TextLoad(340).Replace("/c", Memory.Instance.heartGetMax.ToString());
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(0, cmsg);
    }

    //------------------------------------------------------
	// 하트라이트 아이콘을 터치하면
	//------------------------------------------------------
	void HeartLightTouch(){
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();    
        // Taps are ignored while Memory.Instance.touch is false, though the touch sound still
        // plays.
        if(Memory.Instance.touch){
            if(buynow){
                // With no cool-time row, the buy window opens for install item 11 with this object
                // as the selection.
                GameObject.Find("main").gameObject.GetComponent<ini_main>().ShowInstallItemBuy(11, this.gameObject);              
            }else{
                if(resetOk){
                    int[] UserInfo = msystem.LoadUserData();
                    // Slot 8 of user data is the heart count, the same slot
                    // GainHeartForCoolTimeAccept updates.
                    int userHeart = UserInfo[8];
                    // A claim needs the count to be below heartGetMax; at or above it,
                    // ShowHeartMax shows the limit and nothing is sent.
                    if(userHeart < Memory.Instance.heartGetMax){
                        _main.ShowConnectionSever();
                        GainHeartForCoolTime();
                    }
                    else
                    { //하트최대값
                        ShowHeartMax();
                    }
                }
                else
                {
                    GameObject.Find("main").gameObject.GetComponent<ini_main>().ShowInstallItemInfo( getIniItemDB[0]["id"].ToInt());
                }
            } 
	   }
	}

    void GainHeartForCoolTime()
    {        
        string url =  Memory.Instance.serverUrl+"ajax_GainHeartForCoolTime.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("user_key",Memory.Instance.userkey);
		req_param.Add("uuid",Memory.Instance.uuid);		
        req_param.Add("id",getIniItemDB[0]["cooltimeid"]);        
		req_param.Add("item_id",getIniItemDB[0]["id"]);
		req_param.Add("gain_heart",getIniItemDB[0]["count"]);
        // gain_heart is the item's count, and endtime is regen_time × 60, so a regen_time of 30
        // sends 1800.
        req_param.Add("endtime",(getIniItemDB[0]["regen_time"].ToInt() * 60).ToString());        
        
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GainHeartForCoolTimeResult>( url,req_param,GainHeartForCoolTimeAccept, Fail_GainHeartForCoolTime);
    }

    void Fail_GainHeartForCoolTime(int result, string msg)
    {      
        _main.HideConnectionSever();
        _main.Alert(38);
    }
    void GainHeartForCoolTimeAccept(GainHeartForCoolTimeResult result){

          _main.HideConnectionSever();
          if(result.is_success)
          {
              // Slot 8 is updated with the server's gain_heart, then the cool-time restarts
              // locally before the FSM event and the effect run.
              _main.ChangeUserData(result.gain_heart, true, 8);  
              msystem.ResetCoolTime(getIniItemDB[0]["cooltimeid"].ToInt(), getIniItemDB[0]["id"].ToInt() );
              GetComponent<PlayMakerFSM>().Fsm.Event("use");
              _main.HeartFxShow();
              // Reloading clears nowFull, so Update resumes checking the new cool-time.
              SetInstallItem();
          }
          else
          {
              _main.Alert(38);
          }
    }
}
