/*
 * Shows the seven-day daily reward window and claims today's reward. StartWindow receives rewards
 * keyed by day index 0..6, fills one grid row per day, and marks the days before
 * Memory.Instance.DDayCount as taken. GetRewardItem animates today's row and hides the OK button.
 * SetDailyReward posts the claim and retries on failure. A successful reply grants the item, shows
 * a message and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class daily_reward_main : MonoBehaviour {
	public GameObject grid;
	public GameObject msg;
	public GameObject ok_btn;
	
	Dictionary<int, Dictionary<string,string>> DRewardList = new Dictionary<int, Dictionary<string,string>>();
	private int connect_count;
	public void StartWindow(Dictionary<int, Dictionary<string,string>> getList) {
		DRewardList = getList;
		
		msg.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(351).Replace("/d", Memory.Instance.DDayCount.ToString());
		
		GameObject rw;
		// str is not reset per row, so a type or id not listed below keeps the previous row's
		// sprite name.
		string str = string.Empty;
		for(int i = 0; i < 7; i ++) {
			rw = grid.transform.GetChild(i).gameObject;
			rw.transform.FindChild("day").GetComponent<UILabel>().text = string.Format("{0} Day", (i+1).ToString());
			
			rw.transform.FindChild("item_count").GetComponent<UILabel>().text = DRewardList[i]["item_count"];
			switch (DRewardList[i]["item_type"]) {
				// 재화 아이콘
				case "1": {
					switch (DRewardList[i]["item_id"]) {
						case "1": str = "item_bank_14"; break;	// 코인
						case "2": str = "item_bank_04"; break;	// 별
						case "8": str = "item_heart_02"; break;	// 하트
					}
				} break;
				case "2": {
					if (DRewardList[i]["item_id"] == "140") {
						str = "item_icon_140";
					}
					else {
						str = "item_seed_04";
					}
				} break;
			}
			
			rw.transform.FindChild("item_icon").GetComponent<UISprite>().spriteName = str;
			rw.transform.FindChild("item_icon").GetComponent<UISprite>().MakePixelPerfect();
			
			// With DDayCount 3, rows 0 and 1 get "aready"; row 2 is today's and is left for
			// GetRewardItem.
			if (i < (Memory.Instance.DDayCount-1)) {
				rw.transform.FindChild("check").GetComponent<PlayMakerFSM>().Fsm.Event("aready");
			}
		}
	}
	
	void GetRewardItem () {
		GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();
		GameObject rw = grid.transform.GetChild((Memory.Instance.DDayCount-1)).gameObject;
		rw.transform.FindChild("check").GetComponent<PlayMakerFSM>().Fsm.Event("get");
		ok_btn.SetActiveRecursively(false);
	}
	
	
	void SetDailyReward() {
		GameObject.Find("main").GetComponent<ingame>().ShowConnectionSever();
		
		string url = Memory.Instance.serverUrl + "ajax_AcquireDailyReward.aspx";
		
		Dictionary<string, string> Items = new Dictionary<string, string>();
		
		Items.Add("user_key", Memory.Instance.userkey);
		Items.Add("uuid", Memory.Instance.uuid);
		Items.Add("reward_day", Memory.Instance.DDayCount.ToString());
		// DDayCount is 1-based, so day 3 claims DRewardList[2].
		Items.Add("item_id", DRewardList[Memory.Instance.DDayCount-1]["item_id"].ToString());
		Items.Add("item_type", DRewardList[Memory.Instance.DDayCount-1]["item_type"].ToString());
		Items.Add("item_count", DRewardList[Memory.Instance.DDayCount-1]["item_count"].ToString());
		// 7일째에는 리셋을 1로 해서 보내고 그 외에는 0으로 보낸다.
		if (Memory.Instance.DDayCount == 7) {
			Items.Add("reset_consecutive_play_day","1");
		}
		else {
			Items.Add("reset_consecutive_play_day","0");
		}
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<AcquireDailyRewardResult>(url, Items, DailyResultComplete, Fail_connect);
	}
	
	
	void Fail_connect (int result, string message) {
		// connect false
		GameObject.Find("main").GetComponent<ingame>().HideConnectionSever();
		// Each of the first four failures sends another request. The fifth shows alert 38, so at
		// most five requests go out per claim.
		++connect_count;
		if (connect_count < 5) {
			SetDailyReward();
		}
		else {
			GameObject.Find("main").GetComponent<ingame>().Alert(38, null);
		}
	}
	
	void DailyResultComplete (AcquireDailyRewardResult result) {
		// Any reply, successful or not, clears the failure count.
		connect_count = 0;
		GameObject.Find("main").GetComponent<ingame>().HideConnectionSever();
		if(result.result == (int)GlobalConsts.ErrorNumber.Success) {
			// 지급된 상품이 재화일 때만 재화 지급
			if (result.item_type == 1) {
				// Coin
				GameObject.Find("main").GetComponent<ingame>().ChangeUserData(result.item_count,true, result.item_id,false);
			}
			else {
				msystem.SetShopItem(result.item_id, true, result.item_count);
			}
			
			// Text 352 gets "/d" replaced by the day, "/t" by the item name and "/c" by the count,
			// e.g. day 7, text 75 and 100.
			string str_getString = msystem.TextLoad(352).Replace("/d",result.reward_day.ToString());
			
			string str_type = string.Empty;
			switch(result.item_type.ToString()) {
				case "1": {
					switch (result.item_id.ToString()) {
						case "1" : str_type = msystem.TextLoad(75); break;
						case "2" : str_type = msystem.TextLoad(76); break;
						case "8" : str_type = msystem.TextLoad(77); break;
					}
				} break;
				case "2" : str_type = msystem.TextLoad(61); break;
			}
			str_getString = str_getString.Replace("/t", str_type);
			str_getString = str_getString.Replace("/c",result.item_count.ToString());
			
			
			GameObject.Find("soundControl").GetComponent<soundControl>().PotLevelUpSE();
			GameObject.Find("main").GetComponent<ingame>().Alert(352, str_getString);
			// DRewardRecv is set before the window destroys itself, recording that today's reward
			// was received.
			Memory.Instance.DRewardRecv = 1;
			GameObject.Find("main").GetComponent<ingame>().ReloadUserProperties();
			Destroy(gameObject);
		}
		else {
			GameObject.Find("main").GetComponent<ingame>().Alert(38, null);
		}
	}
}
