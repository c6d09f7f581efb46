/*
 * Asks the server to post a help request for the player's own wild flower once its current gauge
 * has reached the needed gauge and it is not in state 3, then restarts the wild panel on success.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

public class wild_helpme : MonoBehaviour {
	
	void HelpMe(){
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// The touch sound plays on every tap, but the request is sent only when current_gauge has
		// reached need_gauge and state is not "3"; otherwise nothing else happens.
		if(Memory.Instance.wild_MandrakeData_1["state"] != "3" && Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt() >= Memory.Instance.wild_MandrakeData_1["need_gauge"].ToInt()){
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			SendHelpMe();
		}
		
	}
	
	void SendHelpMe(){
		string url = Memory.Instance.serverUrl+"ajax_RequestHelpWildFlower.aspx";
		Dictionary<string,string> parameters = new Dictionary<string,string>();
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("wild_flower_key", Memory.Instance.wild_MandrakeData_1["key"]);
		parameters.Add("nick_name", Memory.Instance.usernick);
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<RequestHelpWildFlowerResult>(url, parameters, this.SendHelpMeComp, this.Fail_SendHelpMe);
	}
	
	void Fail_SendHelpMe (int result, string msg)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();	
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	
	void SendHelpMeComp (RequestHelpWildFlowerResult result)
	{
		
		if(result.success){
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().HouseBellBG();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(231, null);
			GetComponent<wild_panel>().StartWild();
		}else{
			// A rejected request is handled like a network failure: the indicator is hidden and
			// the same alert is shown.
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();	
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
		}
	}
}
