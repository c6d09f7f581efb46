/*
 * Lets the player take a present from one friend or send one to another, each through a chain of
 * server calls that ends by reloading the friends list. Taking checks the local watering pot count
 * against its cap, posts the claim, and on success adds the returned item locally. Sending posts
 * the present, then increments tutorial counter 104 on the server and, when that succeeds, saves
 * it locally. A network failure, or a claim the server refuses, hides the connection indicator and
 * shows alert 38.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class friend_present : MonoBehaviour {
	public string send_uuid;
	public string take_uuid;
	
	void TakePresent(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// Only a null take_uuid is rejected; an empty string still goes on to the request.
		if(take_uuid != null){
				// One more pot must fit under the cap. With 4 owned and a cap of 5, 5 <= 5 passes;
				// with 5 owned the player gets alert 80 and no request is sent.
				if(msystem.GetShopItemCount(Memory.Instance.WateringPotSlotID) + 1 <= Memory.Instance.wateringPotMax){
					GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
					TakeReceive();
				}else{
					GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(80);
				}
			
		}
	}
		
	void TakeReceive(){
	    string url_receive = Memory.Instance.serverUrl + "ajax_RecvPresentFromFriend.aspx";
        Dictionary<string, string> dic_receive = new Dictionary<string, string>();
        dic_receive.Add("user_key",Memory.Instance.userkey);
        dic_receive.Add("uuid",Memory.Instance.uuid);
        dic_receive.Add("uuid_friend",take_uuid);
        // The watering pot is sent both as its table key and as its item id.
        dic_receive.Add("item_table_key",Memory.Instance.LoadShopItem.GetTableKey(Memory.Instance.WateringPotSlotID).ToString());
        dic_receive.Add("item_id",Memory.Instance.WateringPotSlotID.ToString());
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<RecvPresentFromFriendResult>(url_receive, dic_receive, PresentTakeConfirm, Fail_Connection);
	}
	private void Fail_Connection( int result , string msg ){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	private void PresentTakeConfirm(RecvPresentFromFriendResult result){
		if(result.result == (int)GlobalConsts.ErrorNumber.Success){
			msystem.SetShopItem(result.item_id, true);
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(68);
			GameObject.Find("friends(Clone)").gameObject.GetComponent<friendsmain>().ConnectUserDB();
		}
		else Fail_Connection(999 , "fail");
	}
	
	
	
	void SendPresent(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		if(send_uuid != null){
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			SendAPresent();
		}
	}
	private void SendAPresent(){
		string url = Memory.Instance.serverUrl + "ajax_SendAPresent.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("UUID_Player",Memory.Instance.uuid);
		dic.Add("UUID_Friend",send_uuid);
		dic.Add("nick_name",Memory.Instance.usernick);
		GetComponent<HttpRequester>().Request_Form(url, dic, new HttpRequester.delegate_RecProc(PresentSendConfirm), new HttpRequester.delegate_ErrorHandler(Fail_SendAPresent));
	}
	private void Fail_SendAPresent(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	private void PresentSendConfirm(XmlDocument xml){
		
				// The response body is not read; any reply counts as sent and moves on to the
				// tutorial counter update.
				SaveSend();
					
	}
	private void SaveSend(){
		string url = Memory.Instance.serverUrl + "ajax_IncTutorialValue.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("user_key",Memory.Instance.userkey);
		dic.Add("uuid",Memory.Instance.uuid);
		dic.Add("tutorial_key",Memory.Instance.LoadTutoData.GetTableKey(104).ToString());
        dic.Add("tutorial_id","104");
		dic.Add("tutorial_current_value",msystem.LoadTutoCount(104).ToString());
		// The server gets both the current and the next count, for example 3 and 4.
		dic.Add("tutorial_next_value",(msystem.LoadTutoCount(104) + 1).ToString());
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<TutorialIncValueResult>(url, dic, new HttpRequester_ForStructure.Response_Success_Function<TutorialIncValueResult>(PresentSendComplete), new HttpRequester_ForStructure.Response_Error_Function(Fail_Connection));
	}
	private void PresentSendComplete(TutorialIncValueResult result){
		
						if(result.result == (int)GlobalConsts.ErrorNumber.Success){
					GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(67);
						   msystem.SaveTutoData(104, 1);
						}
					// Reloads the friends list whether or not the counter update succeeded.
					GameObject.Find("friends(Clone)").gameObject.GetComponent<friendsmain>().ConnectUserDB();
	}
}
