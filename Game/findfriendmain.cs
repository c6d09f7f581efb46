/*
 * Drives a find-friend window. It first asks the server for recommended users and fills up to five
 * list rows; a nickname search then replaces those rows with paged results from a second endpoint.
 * Each list response is read from the XML's second top-level node into rows friend_list_1..5, and
 * the row UUIDs are kept in FriendUUID so a row's button can send a friend request. Search, paging
 * and friend requests show the connection indicator on the "main" object, and each success or
 * failure handler hides it again. StartFindFriend must run first because it caches the paging
 * objects that search results use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class findfriendmain : MonoBehaviour
{
	
	public GameObject ListWin;
	public GameObject UIWin;
	public GameObject InputBox;
	public GameObject InputText;
	
	private int type;
	private int loginstate;
	private string searchKey;
	
	/// <summary>
	/// Root element of the last list response; the user entries are its children after the leading
	/// one (recommend) or two (search).
	/// </summary>
	private XmlNode getXmlData;
	/// <summary>
	/// 1-based page of search results last requested; GetFindPage resets it to 1.
	/// </summary>
	private int currentpage;
	/// <summary>
	/// Page to restore in Fail_ChangePage.
	/// </summary>
	private int shownpage;
	private GameObject listpageNext;
	private GameObject listpagePrev;
	private GameObject listPage;
	
	/// <summary>
	/// UUIDs of the users in the visible rows, with index 0..4 matching friend_list_1..5; each list
	/// response replaces it, and SaveAcceptFriend reads it.
	/// </summary>
	private string[] FriendUUID = new string[5];
	
	/// <summary>
	/// Name of the pressed row button, parsed as a 1-based row number.
	/// </summary>
	private string btnName;
	
    private GameObject connectSV;
	
	public void StartFindFriend()
	{
		currentpage = 1;
		// Cached here because GetFindFriend toggles these objects, so StartFindFriend has to run
		// before any search result arrives.
		listpageNext = UIWin.transform.FindChild("page_obj").gameObject.transform.FindChild("friend_page_next").gameObject;
		listpagePrev = UIWin.transform.FindChild("page_obj").gameObject.transform.FindChild("friend_page_prev").gameObject;
		listPage = UIWin.transform.FindChild("page_obj").gameObject.transform.FindChild("friend_page").gameObject;		
		ConnectDB();
	}
	
	/// <summary>
	/// Reloads the recommended list; AcceptFriendOk also calls it, which replaces any search
	/// results on screen.
	/// </summary>
	private void ConnectDB()
	{
		LoadRecommand();
	}
	private void LoadRecommand()
	{
		string addr = Memory.Instance.serverUrl + "ajax_GetRecommandedUsers.aspx";
		Dictionary<string, string> oData = new Dictionary<string, string>();
		oData.Add("UUID_Player" ,Memory.Instance.uuid);
		// On success GetRecommanded fills the rows; on failure the whole window is closed.
		GetComponent<HttpRequester>().Request_Form(addr, oData, GetRecommanded, Fail_LoadRecommand);	
	}
	
	private void Fail_LoadRecommand()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);	
		// Unlike the search failures, a failed recommended load destroys the window.
		CloseWin();
	}
	
	private void GetRecommanded(XmlDocument xmlData)
	{
		
		// The second top-level node holds the list and its first child is skipped, so cnt is the
		// user count; e.g. 4 children give 3 users.
		getXmlData = xmlData.ChildNodes[1];
		int cnt = getXmlData.ChildNodes.Count - 1;
		ListWin.transform.FindChild("Recommend").gameObject.GetComponent<UISysFontLabel>().Text=msystem.TextLoad(56)/*추천 친구*/;
		// Paging is hidden because recommendations come as a single page.
		UIWin.transform.FindChild("page_obj").gameObject.SetActiveRecursively(false);
		// With no users the rows stay as they were and ShowWin is not sent, though the indicator
		// is still hidden below.
		if(cnt > 0)
		{
							
			GameObject[] listBtn = new GameObject[5];
			FriendUUID = new string[cnt];
			
			string[] fname = new string[cnt];
			string[] favata = new string[cnt];
			string[] mandcnt = new string[cnt];
			int listbtncnt = 0;
			
			// Each of rows 1..5 is activated first, then rows past cnt are hidden; e.g. cnt 3
			// fills rows 1-3 and hides 4 and 5.
			for(int i = 1; i <= 5; i++)
			{
				listbtncnt = i - 1;
				  
				listBtn[listbtncnt] = ListWin.transform.FindChild("friend_list_"+i).gameObject;
				listBtn[listbtncnt].gameObject.SetActiveRecursively(true);
				
				if(i <= cnt)
				{
					// A user node's children are read by position: 0 UUID, 1 URL-escaped name, 2
					// avatar id, 3 the count shown in friend_getmandrake, 5 URL-escaped comment.
					FriendUUID[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[0].InnerText;
					fname[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[1].InnerText;
					favata[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[2].InnerText;
					
					listBtn[listbtncnt].transform.FindChild("friend_username").GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(fname[listbtncnt]);
					listBtn[listbtncnt].transform.FindChild("friend_comment").GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(getXmlData.ChildNodes[i].ChildNodes[5].InnerText);
					
					mandcnt[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[3].InnerText;
					listBtn[listbtncnt].transform.FindChild("friend_getmandrake").GetComponent<UILabel>().text = mandcnt[listbtncnt];
					
					var tmpAvataObj = listBtn[listbtncnt].transform.FindChild("friend_avata1").gameObject;
				
                    // The avatar id is looked up in the iconlist_Mandrake table to get a sprite
                    // name, and the sprite is then switched to the icon collection and set by that
                    // name.
                    var friendAvataName = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Mandrake", "icon_name", favata[listbtncnt]);
					
					var spriteCollectionData = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
					tmpAvataObj.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(spriteCollectionData, 0);
					var spriteId = tmpAvataObj.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(friendAvataName);
					tmpAvataObj.GetComponent<tk2dBaseSprite>().spriteId = spriteId;
				}
				else
				{
					listBtn[listbtncnt].gameObject.SetActiveRecursively(false);
				}
			}
			GetComponent<PlayMakerFSM>().Fsm.Event("ShowWin");
		}
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
	}
	
	/// <summary>
	/// Keeps the typed text for SearchOn and echoes it to the input label.
	/// </summary>
	private void OnType(string searchString)
	{
		searchKey = searchString;	
        InputText.GetComponent<UISysFontLabel>().Text = searchString;	
    }
	
	private void SearchOn()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// A null or empty key shows alert 47 and sends nothing.
		if(searchKey != null && searchKey != string.Empty)
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			GetFindPage();
		}
		else
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(47,null);	
		}
	}
	private void GetFindPage()
	{
		// A new search always starts from page 1.
		currentpage = 1;
		string addr = Memory.Instance.serverUrl + "ajax_GetFoundedUsers.aspx";
		Dictionary<string, string> oData = new Dictionary<string, string>();
		oData.Add("UUID_Player" ,Memory.Instance.uuid);
		// The nickname is URL-escaped as UTF-8; ChangePage sends the same fields with the changed
		// page number.
		oData.Add("NickName" ,WWW.EscapeURL(searchKey,System.Text.Encoding.UTF8));
		oData.Add("CurrentPage" ,currentpage.ToString());
		GetComponent<HttpRequester>().Request_Form(addr, oData, GetFindFriend, Fail_GetFindPage);	
	}
	
	private void Fail_GetFindPage()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);	
	}
	
	private void GetFindFriend(XmlDocument xmlData)
	{
		Debug.Log(xmlData.InnerXml);	
		getXmlData = xmlData.ChildNodes[1];
		// Search responses put one extra node before the users, so entries start at child 2 and
		// cnt is the child count minus 2; the total across all pages comes from the
		// totalfoundeduser node.
		int cnt = getXmlData.ChildNodes.Count - 2;
		int totalCnt = Convert.ToInt32(xmlData.SelectNodes("//totalfoundeduser").Item(0).InnerText);	
		// Zero results on page 1 gives alert 48 and leaves the list as it was. On a later page the
		// list is redrawn with maxpage 1, because (0-1)/5 truncates to 0.
		if(totalCnt == 0 && currentpage == 1)
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(48,null);
		}
		else
		{
			UIWin.transform.FindChild("page_obj").gameObject.SetActiveRecursively(true);
			listpageNext.gameObject.SetActiveRecursively(true);
			listpagePrev.gameObject.SetActiveRecursively(true);
			ListWin.transform.FindChild("Recommend").gameObject.GetComponent<UISysFontLabel>().Text=msystem.TextLoad(55) + " ("+totalCnt+")" /*검색결과*/;
		    
			// Five per page, rounded up; e.g. 12 results give (12-1)/5+1 = 3 pages, and exactly 10
			// give 2.
			int maxpage = (totalCnt - 1) / 5 + 1;
			listPage.GetComponent<UILabel>().text = currentpage.ToString() + " / " + maxpage.ToString();
			// Hiding Next on the last page and Prev on page 1 keeps those buttons from paging past
			// either end; e.g. page 3 of 3 shows only Prev.
			if(maxpage <= 1 || maxpage == currentpage)
			{
				listpageNext.gameObject.SetActiveRecursively(false);	
			}
			if(currentpage == 1)
			{	
				listpagePrev.gameObject.SetActiveRecursively(false);	
			}
			
			GameObject[] listBtn = new GameObject[5];
			FriendUUID = new string[cnt];
		
			string[] fname = new string[cnt];
			string[] favata = new string[cnt];
			string[] mandcnt = new string[cnt];
			
			int listbtncnt = 0;
			int listcnt = 0;
			
			// i indexes XML children 2..6, listbtncnt is the 0-based row and listcnt the 1-based
			// row name.
			for(int i = 2; i <= 6; i++)
			{
				listbtncnt = i - 2;
				listcnt = i - 1;
				listBtn[listbtncnt] = ListWin.transform.FindChild("friend_list_"+listcnt).gameObject;
				listBtn[listbtncnt].gameObject.SetActiveRecursively(true);
				
				if(listcnt <= cnt)
				{
					FriendUUID[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[0].InnerText;
					fname[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[1].InnerText;
					favata[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[2].InnerText;
					listBtn[listbtncnt].transform.FindChild("friend_username").GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(fname[listbtncnt]);
					
					listBtn[listbtncnt].transform.FindChild("friend_comment").GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(getXmlData.ChildNodes[i].ChildNodes[5].InnerText);
					
					mandcnt[listbtncnt] = getXmlData.ChildNodes[i].ChildNodes[3].InnerText;
					listBtn[listbtncnt].transform.FindChild("friend_getmandrake").GetComponent<UILabel>().text = mandcnt[listbtncnt];
					// 이미지뿌리기
					var tmpAvataObj = listBtn[listbtncnt].transform.FindChild("friend_avata1").gameObject;
				
                    // Here the avatar id is converted to an integer for the lookup and the sprite
                    // collection is not switched, so the name is resolved in the collection the
                    // sprite already uses.
                    var friendAvataName = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetStringData("iconlist_Mandrake", "icon_name", System.Convert.ToInt32(favata[listbtncnt]));
					
					var spriteId = tmpAvataObj.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(friendAvataName);
					tmpAvataObj.GetComponent<tk2dBaseSprite>().spriteId = spriteId;
				}
				else
				{
					listBtn[listbtncnt].gameObject.SetActiveRecursively(false);
				}	
			}
			GetComponent<PlayMakerFSM>().Fsm.Event("ShowWin");
		}		
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		
	}
	
	private void CloseWin()
	{		
		// Removes the window's whole object, not only this component.
		Destroy(this.gameObject);
	}
	
	private void ListNext()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		// The page is changed before the request; a failed request puts back the page shown.
		shownpage = currentpage;
		currentpage ++;
		ChangePage();
	}
	private void ListPrev()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		shownpage = currentpage;
		currentpage --;
		ChangePage();
	}
	private void ChangePage()
	{
		string addr = Memory.Instance.serverUrl + "ajax_GetFoundedUsers.aspx";
		Dictionary<string, string> oData = new Dictionary<string, string>();
		oData.Add("UUID_Player" ,Memory.Instance.uuid);
		oData.Add("NickName" ,WWW.EscapeURL(searchKey,System.Text.Encoding.UTF8));
		oData.Add("CurrentPage" ,currentpage.ToString());
		// Shares GetFindFriend with GetFindPage, but a failure goes to Fail_ChangePage so the page
		// number is restored.
		GetComponent<HttpRequester>().Request_Form(addr, oData, GetFindFriend, Fail_ChangePage);	
	}
	
	private void Fail_ChangePage()
	{
		currentpage = shownpage;
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);	
	}
	private void AcceptFriend(GameObject btn)
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		// The button's object name must be the row number in digits; e.g. a button named 3 sends
		// FriendUUID[2].
		btnName = btn.transform.name;
		SaveAcceptFriend();
	}
	
	private void SaveAcceptFriend()
	{
		string addr = Memory.Instance.serverUrl + "ajax_RequestFriend.aspx";
		Dictionary<string, string> oData = new Dictionary<string, string>();
		oData.Add("uuid_sender" ,Memory.Instance.uuid);
		oData.Add("uuid_receiver" ,FriendUUID[Convert.ToInt32(btnName) - 1].ToString());
		GetComponent<HttpRequester>().Request_Form(addr, oData, AcceptFriendOk, Fail_SaveAcceptFriend);	
	}
	
	private void Fail_SaveAcceptFriend()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);	
	}
	
	private void AcceptFriendOk(XmlDocument xmlData)
	{
		// The result comes from the code attribute of the first error node; 0 means success and
		// any other value shows alert 187.
		string errcode = xmlData.SelectNodes("//error").Item(0).Attributes.GetNamedItem("code").Value;

		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		if(errcode == "0")
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(49,null);
		}
		else
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(187,null);
		}
		// The recommended list is reloaded after either outcome.
		ConnectDB();
	}
}
