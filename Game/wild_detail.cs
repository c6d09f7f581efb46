/*
 * Runs a detail window for the wild flower held in Memory.Instance.wild_MandrakeData_1.
 * StartDetail picks a panel from user data entry 8, sizes the heart slider, builds the countdown
 * text toward dTime, then ShowMyPotDetail fills the gauges and fires the FSM event "showWin".
 * Update keeps that countdown current only after StartDetail has started it. The slider feeds
 * ChangeSetCount, which stores heart_select. FushHeart checks that count, writes the raised gauge
 * into Memory at once and posts it through GiveHeartPlus. If the post fails, the saved
 * currentHeartPoint is put back; if it succeeds, user data is updated and the wild panel restarts.
 */
using System;
using System.Collections.Generic;
using OwlCodeExtensions;

public class wild_detail : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject info_msg;
	public UnityEngine.GameObject info_msg3;
	public UnityEngine.GameObject select_obj;
	public UnityEngine.GameObject max_gauge_cnt;
	public UnityEngine.GameObject sel_gauge_cnt;
	public UnityEngine.GameObject go_shop_panel;
	public UnityEngine.GameObject set_heart_panel;
	public UnityEngine.GameObject kick_btn;
	public UnityEngine.GameObject kick_win;
	public UnityEngine.GameObject helpList_Panel;
	
	private bool startTime;
	private TimeSpan rTime; 
	/// <summary>
	/// Deadline for the countdown; it has to be set before StartDetail, which reads it to choose
	/// between the timed and expired messages.
	/// </summary>
	public DateTime dTime;
	private int currentHeartPoint;
	private int needHeartPoint;
	private string convertMsg;
	private UISysFontLabel _msg1;
	private UISysFontLabel _msg3;
	
	private int heart_select;
	private int HeartSelectMaxHave;
	private int HeartSelectUseCount;
	
	private int prevChangeTime;
	
	/// <summary>
	/// Latches the expiry branch of Update so its message swap and closeWin event happen once.
	/// </summary>
	private bool endofTime;
	
	private void  Close_Detail (){
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
	    GetComponent<PlayMakerFSM>().Fsm.Event ("closeWin");
	}
	
	private void Close_Kick () {
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event ("close_kick");
	}
	
	private void goShop () {
		Memory.Instance.shopCate  = 1;
		UnityEngine.GameObject.Find ("main_btn").gameObject.GetComponent<mainmenu>().goShop();
		// shopCate is set before mainmenu.goShop runs, then this window removes itself.
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public void StartDetail () {
		if(msystem.LoadUserData()[8] > 0) {
			go_shop_panel.SetActiveRecursively(false);
			set_heart_panel.SetActiveRecursively(true);	
		}
		else {
			go_shop_panel.SetActiveRecursively(true);
			set_heart_panel.SetActiveRecursively(false);
		}
		
		_msg1	= info_msg.GetComponent<UISysFontLabel>();
		_msg3	= info_msg3.GetComponent<UISysFontLabel>();
		
		// Hearts still missing from the gauge, capped by what the user holds: max 10 and current 7
		// need 3, so holding 5 gives 3 and holding 2 gives 2.
		int wild_needHeart = Memory.Instance.wild_MandrakeData_1["max_gauge"].ToInt() - Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt();
		
		if(wild_needHeart > msystem.LoadUserData()[8]) {
			HeartSelectMaxHave = msystem.LoadUserData()[8];
		} else {
			HeartSelectMaxHave = wild_needHeart;
		}
		
		max_gauge_cnt.GetComponent<UISysFontLabel>().Text  = HeartSelectMaxHave.ToString();
		// One step more than the maximum so the slider has stops for 0 through HeartSelectMaxHave;
		// a maximum of 3 gives 4 stops.
		select_obj.GetComponent<UISlider>().numberOfSteps = HeartSelectMaxHave+1;
		select_obj.GetComponent<UISlider>().sliderValue   = 0;
		
		currentHeartPoint = Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt();
	    needHeartPoint    = Memory.Instance.wild_MandrakeData_1["need_gauge"].ToInt();
		
		rTime = dTime - DateTime.Now;
		
		if(rTime.TotalSeconds>0) {
			// Only /s is filled here; /t stays in convertMsg so each refresh can substitute a
			// fresh time.
			convertMsg = msystem.TextLoad(226).Replace("/s", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
			// Whole days count into the hours, e.g. 30 hours left shows 30:00:00.
			_msg1.Text =  convertMsg.Replace("/t", string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)rTime.TotalHours, rTime.Minutes, rTime.Seconds));
			startTime  = true;
		} else {
			// With the deadline already passed, startTime stays false, so Update leaves this text
			// alone.
			convertMsg = msystem.TextLoad(242).Replace("/s", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
			_msg1.Text = convertMsg;
		}
		ShowMyPotDetail();
	}
	
	void Update () {
		if(startTime) {
			rTime = dTime - DateTime.Now;
			if(rTime.TotalSeconds > 0) {
				// Rewrites the label only when the rounded remaining seconds change, about once
				// per second instead of every frame.
				if(prevChangeTime != Convert.ToInt32(rTime.TotalSeconds)) {
					_msg1.Text = convertMsg.Replace("/t", string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)rTime.TotalHours, rTime.Minutes, rTime.Seconds));
					prevChangeTime = Convert.ToInt32(rTime.TotalSeconds);
				}
			} else {
				if(!endofTime) {
					convertMsg = msystem.TextLoad(242).Replace("/s", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
					_msg1.Text = convertMsg;
					GetComponent<PlayMakerFSM>().Fsm.Event ("closeWin");
					endofTime = true;
				}
			}
		}
	}
	
	private void Show_wildKick () {
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		UnityEngine.GameObject winObject = UnityEngine.Object.Instantiate(kick_win, new UnityEngine.Vector3(-480.0f, 480.0f, -450.0f), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
		// detailwin is assigned before ShowKickWin so the new kick window already has its
		// reference to this window; the price comes from the two wild_kick_price entries.
		winObject.GetComponent<wild_kickwin>().detailwin = gameObject;
		winObject.GetComponent<wild_kickwin>().ShowKickWin(msystem.GetPriceData("wild_kick_price")[0], msystem.GetPriceData("wild_kick_price")[1].ToString());
	}
	
	private void ShowMyPotDetail () {
		UnityEngine.GameObject txt       = transform.FindChild ("win").gameObject;	
		UnityEngine.GameObject msg2      = txt.transform.FindChild ("current_heart_value").gameObject;
		UnityEngine.GameObject msg3      = txt.transform.FindChild ("info_msg2").gameObject;
		UnityEngine.GameObject my_Slider = txt.transform.FindChild ("current_heart_gage").gameObject;
		UnityEngine.GameObject n_Slider  = txt.transform.FindChild ("current_heart_help_pos").gameObject;
		
		rTime = dTime - DateTime.Now;
		
		_msg1.Text = convertMsg.Replace("/t", string.Format("{0:D2}:{1:D2}:{2:D2}", (int)rTime.TotalHours, rTime.Minutes, rTime.Seconds));
		
		UILabel valueLabel = msg2.GetComponent<UILabel>();
		valueLabel.text =  string.Format("{0}/{1}", currentHeartPoint, Memory.Instance.wild_MandrakeData_1["max_gauge"]);
			
		int sliderStep = Memory.Instance.wild_MandrakeData_1["max_gauge"].ToInt();
		my_Slider.GetComponent<UISlider>().numberOfSteps = sliderStep;
		// Gauge fill is a fraction of max_gauge: current 7 of 10 gives 0.7; the second slider
		// marks need_gauge the same way.
		my_Slider.GetComponent<UISlider>().sliderValue   = (float)currentHeartPoint/(float)sliderStep;
		n_Slider.GetComponent<UISlider>().numberOfSteps  = sliderStep;
		n_Slider.GetComponent<UISlider>().sliderValue    = (float)needHeartPoint/(float)sliderStep;
		
		// help_enable and month_kick_enable are compared as strings, so only exactly "1" turns
		// them on.
		if(Memory.Instance.wild_MandrakeData_1["help_enable"] == "1") {
			msg3.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(229).Replace("/c", Memory.Instance.wild_MandrakeData_1["need_gauge"]);
		} else {
			msg3.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(245);
		}
		
		if(Memory.Instance.month_kick_enable == "1") {
			kick_btn.SetActiveRecursively(true);
		} else {
			kick_btn.SetActiveRecursively(false);
		}
		
		GetComponent<PlayMakerFSM>().Fsm.Event ("showWin");
	}
	
	public void ChangeSetCount(float Cvalue) {
		heart_select 	  = 0;
		HeartSelectUseCount = 0;
		// Maps the 0..1 slider value onto a whole heart count: 0.66 of a maximum of 3 is 1.98,
		// rounded to 2; a maximum of 0 always yields 0.
		HeartSelectUseCount = UnityEngine.Mathf.RoundToInt(HeartSelectMaxHave*Cvalue);
		_msg3.Text = msystem.TextLoad(233).Replace("/c", HeartSelectUseCount.ToString());
		
		sel_gauge_cnt.GetComponent<UILabel>().text = HeartSelectUseCount.ToString();
		heart_select = HeartSelectUseCount;
	}
	
	private void FushHeart () {
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// A count of 0 falls to the alert with text 233; otherwise entry 8 of user data must cover
		// the count or alert 91 is shown.
		if(heart_select > 0) {
			if(msystem.LoadUserData()[8] >= heart_select) {
				UnityEngine.GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
				// The gauge is raised in Memory before the server answers, e.g. 7 plus 2 stores
				// "9"; Fail_GiveHeartPlus writes back currentHeartPoint, which this step leaves
				// unchanged.
				Memory.Instance.wild_MandrakeData_1["current_gauge"] = (currentHeartPoint + heart_select).ToString();
				
				GiveHeartPlus();
			} else {
				UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
				UnityEngine.GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(91, null);
			}
		} else {
			UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			UnityEngine.GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(233, msystem.TextLoad(233).Replace("/c", heart_select.ToString()));
		}
	}
	
	private void GiveHeartPlus () {
		string url = Memory.Instance.serverUrl + "ajax_IncreaseWildFlowerGuage.aspx";
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add ("uuid", Memory.Instance.uuid);
		form.Add ("user_key", Memory.Instance.userkey);
		form.Add ("wild_flower_key", Memory.Instance.wild_MandrakeData_1["key"]);
		form.Add ("using_heart", heart_select.ToString());
		
		// Success goes to GiveHeartPlusComp with the parsed InceaseWildFlowerGaugeResult, failure
		// to Fail_GiveHeartPlus.
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<InceaseWildFlowerGaugeResult>(url, form, GiveHeartPlusComp, this.Fail_GiveHeartPlus);
	}
	
	private void Fail_GiveHeartPlus(int result, string msg)
	{
		UnityEngine.GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		Memory.Instance.wild_MandrakeData_1["current_gauge"] = currentHeartPoint.ToString();
		UnityEngine.GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	
	private void GiveHeartPlusComp(InceaseWildFlowerGaugeResult result) {
		// The panel is looked up by its instantiated name, so a wild_Panel clone has to exist when
		// the reply arrives.
		wild_panel	wildPnl  = UnityEngine.GameObject.Find ("wild_Panel(Clone)").gameObject.GetComponent<wild_panel>();
		
		// User data entry 8 is changed by the using_heart amount the server returns, not by
		// heart_select; the panel restarts and the window closes whatever that amount is.
		if(result.using_heart > 0) {
			UnityEngine.GameObject.Find ("main").gameObject.GetComponent<ingame>().ChangeUserData(result.using_heart, false, 8, false);
			wildPnl.ShowHeartFx();
		}
		
		wildPnl.StartWild();
		GetComponent<PlayMakerFSM>().Fsm.Event ("closeWin");
	}
	
	private void Show_friendList (){
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		UnityEngine.GameObject panObj = UnityEngine.Object.Instantiate(helpList_Panel, new UnityEngine.Vector3(-800, 0.0f, -450.0f), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
		panObj.GetComponent<wild_helplist>().ShowHelpList();
	}
}
