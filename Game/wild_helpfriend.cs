/*
 * Lets the player help a friend's wild flower by rolling a reward from the month_result row of the
 * current wild mandrake, sending it with the friend's keys to the server, and showing it in a
 * result panel when the server accepts it. SendHelpFriend stores the keys and the roll.
 * SendHelpFriendStart turns the roll into request parameters plus the icon and text id.
 * SendHelpFriendSuccess reads all of these fields, so the calls must run in that order. Either
 * server answer restarts the wild panel, while a failed request only shows an alert.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

public class wild_helpfriend : MonoBehaviour {
	
	public GameObject help_result_panel;
	
	GameObject resultPanel;
	GameObject result_icon;
	GameObject result_msg;
	string f_wild_flower_key;
	string friend_uuid;
	string[] result_value;
	string changeIcon;
	int result_text_id;
	
	public void SendHelpFriend (string flower_key_friend, string uuid_friend){
		f_wild_flower_key = flower_key_friend;
		friend_uuid = uuid_friend;
		
		// The reward is decided here, before any request, and result_value feeds both the request
		// parameters and the result message.
		result_value = GetHelpResult(Memory.Instance.nowWildMandrakeId.ToString());
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		SendHelpFriendStart();
	}
	
	void SendHelpFriendStart()
	{
		string url = Memory.Instance.serverUrl+"ajax_HelpToFriendWildFlower.aspx";
		Dictionary<string,string> parameters = new Dictionary<string,string>();
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("wild_flower_key", f_wild_flower_key);
		parameters.Add("uuid_friend", friend_uuid);
		// Only coin and star rewards set money and star; the matching sprite and text id are
		// stored here for SendHelpFriendSuccess.
		if(result_value[0] == "coin"){
			parameters.Add("money", result_value[1]);
			parameters.Add("star", "0");
			changeIcon = "item_bank_14";
			result_text_id = 71;
		}else if(result_value[0] == "star"){
			parameters.Add("money", "0");
			parameters.Add("star", result_value[1]);
			changeIcon = "item_bank_04";
			result_text_id = 72;
		}
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<HelpToFriendWildFlowerResult>(url, parameters, this.SendHelpFriendSuccess, this.Fail_SendHelpFriendStart);
	}
	
	void Fail_SendHelpFriendStart (int result, string msg)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();	
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	
	void SendHelpFriendSuccess (HelpToFriendWildFlowerResult result)
	{
		if(result.success){
			// The amounts applied come from the server's reply; the local roll is used only for
			// the displayed message.
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, true, 1, false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, true, 2, false);

			GameObject newPanel = Instantiate(help_result_panel, new Vector3(-800, 0, -400), Quaternion.identity) as GameObject;
			resultPanel = newPanel;
			result_icon = newPanel.transform.FindChild("image").gameObject.transform.FindChild("icon").gameObject;
			result_msg = newPanel.transform.FindChild("image").gameObject.transform.FindChild("msg").gameObject;

			UISprite uis = result_icon.GetComponent<UISprite>();
			uis.spriteName = changeIcon;

			UISysFontLabel sfl = result_msg.GetComponent<UISysFontLabel>();
			sfl.Text = result_value[1] + " " + msystem.TextLoad(result_text_id);

			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
			newPanel.GetComponent<PlayMakerFSM>().Fsm.Event("start");
		}else{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(243, null);
		}
		GetComponent<wild_panel>().StartWild();
	}
	
	/// <summary>
	/// Picks a weighted result slot from 1 to 5. The roll runs from 1 to the sum of the five
	/// weights, since Range's integer upper bound is exclusive, and it lands in the first slot
	/// whose running total reaches it. For weights 50, 30, 20, 0, 0 the totals are 50, 80, 100,
	/// 100, 100, so a roll of 65 picks slot 2. The chosen result_ string is split on underscores,
	/// giving the type and then the amount.
	/// </summary>
	string[] GetHelpResult(string seedid)
	{
		Dictionary<int,Dictionary<string,string>> d = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("month_result", "id", seedid);
		
		int allProb = 0;
		for(int i=1; i<=5; i++){
			if(d[0]["result_prob_"+i] != "0"){
				allProb = allProb + d[0]["result_prob_"+i].ToInt();
			}
		}
		int probabilityA = d[0]["result_prob_1"].ToInt();
		int probabilityB = probabilityA + d[0]["result_prob_2"].ToInt();
		int probabilityC = probabilityB + d[0]["result_prob_3"].ToInt();
		int probabilityD = probabilityC + d[0]["result_prob_4"].ToInt();
		int probabilityE = probabilityD + d[0]["result_prob_5"].ToInt();
		
		int randomBorder = Random.Range(1, allProb+1);
		int resultBorder = 0;
		if(0 < randomBorder && probabilityA >= randomBorder){
			resultBorder = 1;
		}else if(probabilityA < randomBorder && probabilityB >= randomBorder){
			resultBorder = 2;
		}else if(probabilityB < randomBorder && probabilityC >= randomBorder){
			resultBorder = 3;
		}else if(probabilityC < randomBorder && probabilityD >= randomBorder){
			resultBorder = 4;
		}else if(probabilityD < randomBorder && probabilityE >= randomBorder){
			resultBorder = 5;
		}
		
		char[] delimiter = new char[] {'_'};
		return d[0]["result_"+resultBorder].Split(delimiter);
	}
	
	
	
	/// <summary>
	/// Needs resultPanel from an earlier successful help, and tells that panel's state machine to
	/// advance.
	/// </summary>
	void CloseResult(){
		resultPanel.GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
}
