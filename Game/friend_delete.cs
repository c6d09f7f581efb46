/*
 * Removes the friend named by fuuid on the server. For any result code other than 0 and 2, it then
 * refetches the friend list and hands it to the delete panel. DelFriend shows the connection
 * indicator and starts the request, and each response and failure handler hides it again. The
 * refetch branch shows the indicator again until the list arrives. A failed refetch destroys this
 * object, while a failed removal leaves it in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class friend_delete : MonoBehaviour {
	public string fuuid;
	
	private void DelFriend(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		RemoveFriend();
	}
	private void RemoveFriend(){
		string url = Memory.Instance.serverUrl + "ajax_RemoveFriend.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("UUID_Player",Memory.Instance.uuid);
		dic.Add("UUID_Friend",fuuid);
		GetComponent<HttpRequester>().Request_Form(url, dic, new HttpRequester.delegate_RecProc(DelFriendData), new HttpRequester.delegate_ErrorHandler(Fail_RemoveFriend));
	}
	private void Fail_RemoveFriend(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	private void DelFriendData(XmlDocument xml){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		XmlNodeList result_data = xml.SelectNodes("//return");
		// Reads the value attribute of the first <return> node. For example, value "1" reaches the
		// last branch, shows alert 73 and starts a list refetch.
		int result_int = Convert.ToInt32(result_data.Item(0).Attributes.GetNamedItem("value").Value);
		if(result_int == 0){
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(74);
		}else if(result_int == 2){
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(185);
		}else{
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(73);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			RefrashList();
		}
		
				// Runs for every result code, so the panel redraws from the list it already holds.
				// After a refetch it redraws again once GetFriendList receives the fresh list.
				GameObject.Find("FriendDelPanel(Clone)").GetComponent<friend_delPanel>().StartFriendList();
	}
	
	private void RefrashList(){
		string url = Memory.Instance.serverUrl + "ajax_GetFriendList_v2.aspx";
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("uuid",Memory.Instance.uuid);
		GetComponent<HttpRequester>().Request_Form(url, dic, new HttpRequester.delegate_RecProc(GetFriendList), new HttpRequester.delegate_ErrorHandler(Fail_RefrashList));
	}
	private void Fail_RefrashList(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
		Destroy(gameObject);
	}
	private void GetFriendList(XmlDocument xml){
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		friend_delPanel fdp = GameObject.Find("FriendDelPanel(Clone)").GetComponent<friend_delPanel>();
		// The new XML must be set before StartFriendList so the panel draws from it.
		fdp.SetfriendListXml = xml;
		fdp.StartFriendList();
	}
}
