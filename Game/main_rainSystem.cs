/*
 * Runs the rain button, which always uses cool-time id 1. SetRain loads the cool-time row,
 * creating one if it is missing, sets the button image from the item table and draws the time bar;
 * Update redraws the bar every frame until the end time passes. A tap when ready asks the server
 * to shorten flower growth, applies each returned flower's timing to the pots from ingame.flowers,
 * then restarts the cool-time and plays the rain effect. A tap before then opens the info window
 * for the current item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class main_rainSystem : MonoBehaviour
{
    public GameObject rainFx;	
	
	/// <summary>
	/// Time bar width in pixels, kept between 10 and 100.
	/// </summary>
	private int totalTime;	
	private DateTime rainTimeStart;
	private DateTime rainTime;
	private DateTime nTime;
	private TimeSpan cTime;
	public GameObject time;
	private tk2dSlicedSprite _timebar;
	private bool resetOk;
	/// <summary>
	/// Stops Update from redrawing once the cool-time has ended; ResetCoolTimeData clears it again.
	/// </summary>
	private bool nowFull;
	
	private tk2dSprite _water;
	private int prevHour;	
	/// <summary>
	/// Replaced in Start by the ingame.flowers array; RainTimeAccept indexes it by pot id minus
	/// one.
	/// </summary>
	private GameObject[] flowerObj= new GameObject[16];

    void Start(){    
        nowFull = false;
        _timebar = time.transform.FindChild("bar").gameObject.GetComponent( typeof(tk2dSlicedSprite) ) as tk2dSlicedSprite;        
        flowerObj = GameObject.Find("main").GetComponent<ingame>().flowers;
        SetRain();
	}

	//------------------------------------------------------
	// 비를 설정한다.
	//------------------------------------------------------	
	public void SetRain(){
		// The time object is shown again here because ShowRainTime hides it when the cool-time
		// expires.
		time.SetActiveRecursively(true);
				
		string[] getRainInfo = msystem.LoadCoolTime(1);
		if(getRainInfo==null)
        {
			// No row yet: one is set with the default sprinkler (item 1), then its cool-time starts.
			msystem.SetCoolTime(1, "1");
			msystem.ResetCoolTime( 1, msystem.LoadCoolTime(1)[3].ToInt());
			getRainInfo = msystem.LoadCoolTime(1);
		}
		
		rainTimeStart = DateTime.Parse( getRainInfo[1] );			
		rainTime = DateTime.Parse( getRainInfo[2] );
        
        // Index 3 of the row is the install item id, which selects the image from the item table.
        string itemImage = OwlDataAssetManager.Instance.GetDataById("install_item_v2","image", getRainInfo[3]);
        GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(itemImage);
        
        ShowRainTime();
	}

	//------------------------------------------------------
	// 남은시간을 보여준다
	//------------------------------------------------------
	void ShowRainTime(){
		cTime = rainTime.Subtract(DateTime.Now);
		
		//타임 리셋하기
		if(cTime.TotalSeconds <= 0)
        {
			time.SetActiveRecursively(false);
			resetOk = true;
			nowFull = true;
			GetComponent<PlayMakerFSM>().Fsm.Event("next");			
		}
        else
        {
			TimeSpan tTime = rainTime.Subtract(rainTimeStart);
				      
            // The width is 10 plus the elapsed fraction of 90. Example: 3600 s total with 1800 s
            // left gives 0.5 × 90 = 45, for a width of 55. The clamp holds the width at 10 when
            // the clock is set before the start time.
            totalTime = Mathf.FloorToInt ( (System.Convert.ToSingle(tTime.TotalSeconds - cTime.TotalSeconds) / System.Convert.ToSingle(tTime.TotalSeconds)) * 90 ) + 10;
            if(totalTime > 100){
				totalTime = 100;
			}
			else if(totalTime < 10){
				totalTime = 10;
			}				
			_timebar.dimensions = new Vector2(totalTime, 10);
			resetOk = false;
		}
	}

	void Update(){
		if(!nowFull){
			ShowRainTime();
		}
	}

	//------------------------------------------------------
	// 비버튼을 터치하면
	//------------------------------------------------------
	void RainBtnTouch(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();		     			
        if(Memory.Instance.touch){          
           if(resetOk){
				GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
				SetReduceTime();							//시간리셋시켜준다
			}
           else
           {
               // Before the cool-time ends, a tap opens the info window for the item currently
               // stored in cool-time 1.
               GameObject.Find("main").gameObject.GetComponent<ini_main>().ShowInstallItemInfo(msystem.LoadCoolTime(1)[3].ToInt());
           }
		}

	}

    public void SetReduceTime()
    {
        string url =  Memory.Instance.serverUrl+"ajax_ReduceTime_v2.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("user_key",Memory.Instance.userkey);
		req_param.Add("uuid",Memory.Instance.uuid);
		// reduce_time is the item's count × 60 and next_sprinkler_time is its regen_time × 60; a
		// count of 15 sends 900.
		int reduceTime = Convert.ToInt32(OwlDataAssetManager.Instance.GetDataById("install_item_v2","count",  msystem.LoadCoolTime(1)[3])) * 60 ;
		req_param.Add("reduce_time",reduceTime.ToString());
		req_param.Add("type","1");
        string nextsprinklertime = (Convert.ToInt32(OwlDataAssetManager.Instance.GetDataById("install_item_v2","regen_time", msystem.LoadCoolTime(1)[3]))*60).ToString();
		req_param.Add("next_sprinkler_time",nextsprinklertime);

		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ReduceTimeResult>( url,req_param,RainTimeAccept, Fail_SetReduceTime);
    }
    void Fail_SetReduceTime(int result, string message)
    {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);        
    }
    void RainTimeAccept(ReduceTimeResult reduce){
		 // Each returned flower is applied before is_success is checked, so pot timings change
		 // whatever the outcome.
		 for(int i=0;i<reduce.flowerDatas.Count; i++){
			string podKey = reduce.flowerDatas[i].pod_key.ToString();
			string podId = reduce.flowerDatas[i].podid.ToString();
			int mandrakeId = reduce.flowerDatas[i].mandrakeid;
			int rare = reduce.flowerDatas[i].rare;
			int seedtype = reduce.flowerDatas[i].seedtype;
			int endtime_scalar = reduce.flowerDatas[i].endtime_scalar;
            string endtime_scalar_origin = reduce.flowerDatas[i].endtime_scalar_origin.ToString();
			int resttime = reduce.flowerDatas[i].resttime;
			// The stored time is now minus resttime seconds, so a resttime of 120 stores a time
			// two minutes ago.
			DateTime changeTime = DateTime.Now.AddSeconds((resttime*-1));
			
			msystem.ChangeFlowerTime(podKey, podId, changeTime.ToString(), endtime_scalar, mandrakeId, rare, seedtype, endtime_scalar_origin);
			// podId is 1-based: pod 1 reloads flowerObj[0].
			flowerObj[Convert.ToInt32(podId)-1].GetComponent<flower>().LoadFlower();
			
		}
        
        if(reduce.is_success)
        {
            // ResetCoolTimeData hides the overlay itself, so both branches end with the overlay
            // hidden.
            ResetCoolTimeData();
        }
		else
        {
            GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        }
	}

	//------------------------------------------------------
	// 쿨타임 데이터를 리셋시킨다
	//------------------------------------------------------
	void ResetCoolTimeData(){		
		// Restarts cool-time 1 for the same item; SetRain then rereads the new start and end times
		// and shows the bar again.
		msystem.ResetCoolTime( 1, msystem.LoadCoolTime(1)[3].ToInt());
		SetRain();		
		// Cleared after SetRain, so Update resumes redrawing even if SetRain's own ShowRainTime
		// call set it.
		nowFull = false;
		GetComponent<PlayMakerFSM>().Fsm.Event("use");		
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		//이펙트
		RainFx();
	}
	
 
	//------------------------------------------------------
	// 비이펙트
	//------------------------------------------------------
	void RainFx(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().FlowerCompleteSE();
        // The effect spawns at the fixed position (320, 900, -80), not at the button.
        Instantiate(rainFx, new Vector3(320, 900, -80), Quaternion.identity);
	}	
}
