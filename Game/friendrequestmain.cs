/*
 * Shows the player's incoming friend requests five to a page and lets them accept or decline each
 * one. StartRequestFriend caches the paging controls, reads the player's uuid, shows the
 * connection indicator and asks the server for page currentpage. GetRecommanded fills the five
 * list slots from the XML reply and hides the indicator. Paging and accept/decline handlers post
 * further requests and then reload the current page through the same reply handler, while failures
 * show alert 38.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class friendrequestmain : MonoBehaviour {

	public GameObject ListWin;
	public GameObject PageInfo;
	public GameObject requestCountObj;
	public GameObject friendCountObj;
	
	int getid;
	string uuid;
	int type = 0;
	int loginstate = 0;
	string searchKey;
	XmlNode getXmlData;
	GameObject listpageNext;
	GameObject listpagePrev;
	GameObject listPage;
	GameObject connectSV;
	/// <summary>
	/// One-based page number, sent to the server as CurrentPage.
	/// </summary>
	int currentpage = 1;
	
	/// <summary>
	/// UUID of each shown slot, indexed by slot number minus one. Each reply replaces it with an
	/// array sized to the rows that reply returned.
	/// </summary>
	string[] FriendUUID = new string[5];
	
	public void StartRequestFriend() {
        listpageNext = PageInfo.transform.FindChild("page_obj").gameObject.transform.FindChild("friend_page_next").gameObject;
        listpagePrev = PageInfo.transform.FindChild("page_obj").gameObject.transform.FindChild("friend_page_prev").gameObject;
        listPage = PageInfo.transform.FindChild("page_obj").gameObject.transform.FindChild("friend_page").gameObject;
        // Paging controls stay hidden unless a reply reports more than one page.
        PageInfo.transform.FindChild("page_obj").gameObject.SetActiveRecursively(false);
		
		uuid = Memory.Instance.uuid;
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
		ConnectDB();
	}
	
	void ConnectDB() {
		string url = Memory.Instance.serverUrl+"ajax_GetRequestedFriendList.aspx";
		Dictionary<string, string> form = new Dictionary<string, string>();
    	form.Add("uuid", uuid);
        form.Add("CurrentPage", currentpage.ToString());
        GetComponent<HttpRequester>().Request_Form(url, form, GetRecommanded, Fail_ConnectDB);
    }

    /// <summary>
    /// A failure while listing shows alert 38 and destroys the whole window.
    /// </summary>
    void Fail_ConnectDB() { //UI
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert (38);
        Destroy(gameObject);
    }
	
	void GetRecommanded(XmlDocument xmlData) {
        // The reply's second top-level node holds the rows; its first two children are not request
        // rows, hence the Count - 2 below and the loop starting at child 2.
        getXmlData = xmlData.ChildNodes[1];
        int friendNum = Convert.ToInt32(xmlData.SelectNodes("//totalrequestedusers").Item(0).InnerText);
		// With zero requests nothing is filled and ShowWin is never fired; only the indicator is
		// hidden.
		if(friendNum > 0) {
            int totalfriend = friendNum; 
            int addfriendnum = getXmlData.ChildNodes.Count - 2;
            // Ceiling division into pages of five: 12 requests give (12 - 1) / 5 = 2, plus one is
            // 3 pages; 5 requests give 0 + 1 = 1 page.
            int totalpageFriend = (totalfriend - 1) / 5;
            totalpageFriend++;
            requestCountObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(46) + " (" + friendNum + ")";
            friendCountObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(35) + " " + Memory.Instance.friendcount.ToString() + " / " + Memory.Instance.friendMax;
            listPage.GetComponent<UILabel>().text = currentpage.ToString() + " / " + totalpageFriend.ToString();
            if (totalpageFriend > 1) {
                PageInfo.transform.FindChild("page_obj").gameObject.SetActiveRecursively(true);
            }
            if (totalpageFriend <= 1 || totalpageFriend == currentpage) {
                listpageNext.gameObject.SetActiveRecursively(false);
            }
            if (currentpage == 1) {
                listpagePrev.gameObject.SetActiveRecursively(false);
            }
			GameObject[] friendlistObj = new GameObject[5];
			FriendUUID = new string[addfriendnum];
            // Child index i runs 2 to 6, slot name x runs 1 to 5, and array index friendid runs 0
            // to 4. With 3 rows returned, slots 1 to 3 are filled and slots 4 and 5 are hidden.
            for (int i = 2; i<= 6; i++)
			{
				int friendid = i - 2; //For UUID index
                int x = i - 1; //For fiendlist naming
				friendlistObj[friendid] = ListWin.transform.FindChild("friend_list_" + x).gameObject;
				friendlistObj[friendid].gameObject.SetActiveRecursively(true);

                if (x <= addfriendnum) {
					// Each row's children are read in order: uuid, URL-escaped name, avatar id,
					// then mandrake count.
					FriendUUID[friendid] = getXmlData.ChildNodes[i].ChildNodes[0].InnerText;
					string friendname = getXmlData.ChildNodes[i].ChildNodes[1].InnerText;
					string avatar_id = getXmlData.ChildNodes[i].ChildNodes[2].InnerText;
				    friendlistObj[friendid].transform.FindChild("friend_username").GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(friendname);
					string friend_mandrake = getXmlData.ChildNodes[i].ChildNodes[3].InnerText;
					friendlistObj[friendid].transform.FindChild("friend_getmandrake").GetComponent<UILabel>().text = friend_mandrake;
					GameObject friendpicset = friendlistObj[friendid].transform.FindChild("friend_avata1").gameObject;
					// The avatar id maps to an icon name in the iconlist_Mandrake table. The
					// sprite is switched to the mandrake icon collection before looking up the id
					// by name, because sprite ids only mean something within their own collection.
					string target_sprite_name = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Mandrake", "icon_name", avatar_id);
					tk2dSpriteCollectionData resources_friendpic_collection = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
					friendpicset.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(resources_friendpic_collection, 0);   
					int target_sprite_id = friendpicset.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(target_sprite_name);
					friendpicset.GetComponent<tk2dBaseSprite>().spriteId = target_sprite_id;
				}
                else {
					friendlistObj[friendid].gameObject.SetActiveRecursively(false);
				}
			}
            GetComponent<PlayMakerFSM>().Fsm.Event("ShowWin");
		}
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
    }
	
	void CloseWin() {
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Paging does no bounds check; it relies on next being hidden on the last page and prev being
	/// hidden on page 1.
	/// </summary>
	void ListNext() {
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        currentpage++;
		LoadPage();
	}
	
	void ListPrev() {
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        currentpage--;
		LoadPage();
	}
	
	void LoadPage() {
		string url = Memory.Instance.serverUrl+"ajax_GetRequestedFriendList.aspx";
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uuid", uuid);
        form.Add("CurrentPage", currentpage.ToString());
		GetComponent<HttpRequester>().Request_Form(url, form, GetRecommanded, Fail_LoadPage);
	}

    void Fail_LoadPage() { //UI
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert (38);
        Destroy(gameObject);
    }
		
	void AcceptFriend_OK(GameObject btn) {
		// The button's whole name is parsed as its slot number, 1 to 5, and later used as
		// FriendUUID[getid - 1].
		getid = Convert.ToInt32(btn.transform.name);
        // The friend limit is checked locally before contacting the server; a full list shows
        // alert 58 and sends nothing.
        if(Memory.Instance.friendcount >= Memory.Instance.friendMax){
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert (58);
        }
        else{
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		    ConfirmFriendYes();
        }
	}
	
	void ConfirmFriendYes() {
		string url = Memory.Instance.serverUrl+"ajax_ConfirmFriendRequest.aspx";
		Dictionary<string, string> form = new Dictionary<string, string>();
    	form.Add("UUID_Player", uuid);
        form.Add("UUID_Friend", FriendUUID[getid - 1]);
        form.Add("Confirm", "YES");
		GetComponent<HttpRequester>().Request_Form(url, form, AcceptActionYES, Fail_ConfirmFriendYes);
	}

    /// <summary>
    /// Unlike listing failures, a failed confirmation keeps the window open.
    /// </summary>
    void Fail_ConfirmFriendYes() { //UI
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert (38);
    }
	
    void AcceptActionYES(XmlDocument xmlData) {
        string responseMsg = xmlData.InnerText;
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        // The reply text is compared exactly. On a match, alert 187 is shown, but the refresh
        // below still runs.
        if(responseMsg == "Opp max friend is full"){
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert (187);
        }
        // After accepting, the window is reset, the friends window found by the name
        // "friends(Clone)" reloads its list, and the current request page is fetched again.
        GetComponent<PlayMakerFSM>().Fsm.Event("reset");
        GameObject.Find("friends(Clone)").gameObject.GetComponent<friendsmain>().StartFriends();
		ConnectDB();
	}
	
	void AcceptFriend_CANCEL(GameObject btn) {
        // Decline uses only the first character of the button's name as the slot number.
        getid = Convert.ToInt32(btn.transform.name.Substring(0, 1));
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		ConfirmFriendNo();
	}
	
	void ConfirmFriendNo() {
		string url = Memory.Instance.serverUrl+"ajax_ConfirmFriendRequest.aspx";
		Dictionary<string, string> form = new Dictionary<string, string>();
    	form.Add("UUID_Player", uuid);
        form.Add("UUID_Friend", FriendUUID[getid - 1]);
        form.Add("Confirm", "NO");
		GetComponent<HttpRequester>().Request_Form(url, form, AcceptActionNO, Fail_ConfirmFriendNo);
	}
	
    void Fail_ConfirmFriendNo() { //UI
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert (38);
    }

    void AcceptActionNO(XmlDocument xmlData) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GetComponent<PlayMakerFSM>().Fsm.Event("reset");
        // After declining, the friends window is told to show requests instead of reloading its
        // friend list.
        GameObject.Find("friends(Clone)").gameObject.GetComponent<friendsmain>().ShowRequestFriend();
		ConnectDB();
	}
}
