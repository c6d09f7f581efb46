/*
 * Loads a friend-illustration asset bundle, then fills a friend screen through a chain of form
 * requests: user properties, then the friend list, then the count of pending friend requests. Each
 * success handler starts the next request. Each failure handler retries through the shared
 * connect_count, which every success handler resets to zero. Row 0 of a NGUI grid shows the
 * player's own profile and the rows after it show friends. The friend UUIDs and waiting-gift count
 * gathered on the way feed the send-all and take-all present actions, and both of those restart
 * the chain at ConnectUserDB to refresh the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;


public class friendsmain : MonoBehaviour {
	public GameObject alertWindow;
	
	// ref
	public GameObject friendlist;
	public GameObject DelPanel;
	public GameObject FindFriendBtn;
	public GameObject DelFriendBtn;
	public GameObject AcceptFriendBtn;
	public GameObject PresentGetAllBtn;
	public GameObject PresentSendAllBtn;
	public GameObject FindScene;
	public GameObject RequestFriendScene;
	public GameObject EditInfoScene;
	public GameObject watercountObj;
	
	// services
	private GameObject ShowConnectServer;
	/// <summary>
	/// Hidden in StartFriends and ShowFriendList; GetRequestCount shows both only when the server
	/// reports more than zero pending requests.
	/// </summary>
	public GameObject RequestBadge;
	public GameObject RequestCount;
	
	// member variable
	private int MaxfriendCount;
	private XmlNode getXmlData;
	private GameObject friend_count;
	private GameObject present_count;
	/// <summary>
	/// One entry per friend in the last friend-list response, in response order; SendPresentComp
	/// and TakePresentAll read it.
	/// </summary>
	private string[] friend_UUID_All;
	/// <summary>
	/// Number of friend slots with a gift waiting; set to zero in GetFriendList and raised by
	/// ListSlotPresent while the slots are refilled.
	/// </summary>
	private int AllTakeCount;
	/// <summary>
	/// Shared by all three stages of the load chain; a failure handler retries only while the
	/// incremented value stays below 5.
	/// </summary>
	private int connect_count;
	private int  count;
	private GameObject friend_list;
	private XmlDocument friendXml;
	
	private AssetBundle get_AssetBundle;
	/// <summary>
	/// Set once the bundle is stored, so UnloadIllustResource unloads it at most once.
	/// </summary>
	private bool nowLoadAssetBundle = false;
	/// <summary>
	/// Holds the sent count from SaveAchieveData until PresentSendComplete, whose callback receives
	/// only the server result.
	/// </summary>
	private int sendcount;
	
	public void LoadResource()
	{
		// The bundle arrives in SetFriendIllustLoad, which starts the screen, so nothing else is
		// loaded before the illustrations are available.
		this.GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Illust_friend.unity3d", SetFriendIllustLoad);
	}
	
	private void SetFriendIllustLoad(AssetBundle tmp_AssetBundle)
	{
		// ListSlot switches each friend background to illust_friend_collection, so these Memory
		// fields must be set before StartFriends runs.
		Memory.Instance.illust_friend_collection = tmp_AssetBundle.Load("illust_friend", typeof(tk2dSpriteCollectionData));
		Memory.Instance.illust_friend_atlas = tmp_AssetBundle.Load("atlas0");
		Memory.Instance.illust_friend_mat = tmp_AssetBundle.Load("atlas0 material");
		
		get_AssetBundle = tmp_AssetBundle;
		nowLoadAssetBundle = true;
	
		StartFriends();
	}
	
	public void UnloadIllustResource()
	{
		if (nowLoadAssetBundle){
			// Unload(true) also destroys the assets loaded from the bundle, so the illust_friend
			// references kept in Memory no longer point to live objects afterwards.
			get_AssetBundle.Unload(true);
			nowLoadAssetBundle = false;
		}
	
		GameObject.Destroy(this.gameObject);
	}
	
	public void StartFriends () {
		GetComponent<PlayMakerFSM>().Fsm.Event("close");
		
		RequestBadge.SetActiveRecursively(false);
		RequestCount.SetActiveRecursively(false);

		// The grid's first child is the player's own slot; every later child is a friend slot or
		// the "2_add" slot.
		friend_list = friendlist.transform.FindChild("grid").gameObject;
		
		ConnectUserDB();
	}
	

	void ShowDelPanel()
	{
		GameObject instPanel = (GameObject) Instantiate(DelPanel, new Vector3(1600f,0f,-420f), Quaternion.identity);
		friend_delPanel newPanel = instPanel.GetComponent<friend_delPanel>();
		// The panel gets the last friend-list XML from GetFriendList, so it only has data after
		// that response has arrived.
		newPanel.SetfriendListXml = friendXml;
		newPanel.fpanel = gameObject;
		newPanel.StartFriendList();
	}

	public void ConnectUserDB()
	{
		// Local mandrake and illustration counts are sent with the request, and the returned
		// cntmandrake and cntillust are what the player's own slot displays.
		int allMandrake = msystem.GetAllMandrakeCount();
		int haveIllust = msystem.GetIllustHaveCount();
		
		
		string url = Memory.Instance.serverUrl + "ajax_GetUserProperties_v2.aspx";
		Dictionary<string,string> parameters = new Dictionary<string, string>();
        parameters.Add("uuid",              Memory.Instance.uuid);
        parameters.Add("user_key",          Memory.Instance.userkey);
        parameters.Add("cnt_Mandrake",      allMandrake.ToString());
        parameters.Add("cnt_Illust",        haveIllust.ToString());
		
		// Goes through the HttpRequester on the "main" object, while the later stages use the one
		// on this object; success leads to GetUserData and failure to Fail_UserDB.
		UnityEngine.GameObject.Find("main").gameObject.GetComponent<ingame>().GetComponent<HttpRequester>().Request_Form(url, parameters, GetUserData, Fail_UserDB);
	}
	/// <summary>
	/// Retries at once, up to four times in a row; then the connection error is shown.
	/// </summary>
	void Fail_UserDB()
	{
		// A counter left above zero by an earlier failed stage is reset only by a success handler,
		// so a stage that follows a success starts counting from zero.
		++connect_count;
		if (connect_count < 5)
		{
			ConnectUserDB();
		}
		else
		{
			Fail_Connection(999, "fail user data");
		}
	}

	void GetUserData(XmlDocument xmlUserData)
	{
		connect_count = 0;
		GameObject mydata;
		
		mydata = friend_list.transform.GetChild(0).gameObject;
		
		// Each value is the inner text of the first element with that tag anywhere in the
		// response.
		string nickname = xmlUserData.SelectNodes("//nickname").Item(0).InnerText;
	    string comment = xmlUserData.SelectNodes("//comment").Item(0).InnerText;
		string avata = xmlUserData.SelectNodes("//avata").Item(0).InnerText; 
		string avataillust = xmlUserData.SelectNodes("//avataillust").Item(0).InnerText;
		string cntmandrake = xmlUserData.SelectNodes("//cntmandrake").Item(0).InnerText; 
		string cntillust = xmlUserData.SelectNodes("//cntillust").Item(0).InnerText;

		// The label reads text 61, then "current / max"; for example 3 cans with a maximum of 10
		// gives "… 3 / 10".
		watercountObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(61) + " " + msystem.GetShopItemCount(Memory.Instance.WateringPotSlotID) + " / " +  Memory.Instance.wateringPotMax;	
		// Passing "null" as the last login tells ListSlot not to fill the login-time label for the
		// player's own slot.
		ListSlot (mydata, nickname, comment, avata, cntmandrake, cntillust, avataillust,"null");		
		ShowFriendList();
	}

	public void ShowFriendList()
	{
		string url = Memory.Instance.serverUrl + "ajax_GetFriendList_v2.aspx";
		Dictionary<string,string> parameters = new Dictionary<string, string>();
        parameters.Add("uuid",              Memory.Instance.uuid);
		
		this.GetComponent<HttpRequester>().Request_Form(url, parameters, GetFriendList, Fail_ShowFriendList);
		// The badge is hidden here and is shown again only when GetRequestCount finds pending
		// requests.
		RequestBadge.SetActiveRecursively(false);
	}
	void Fail_ShowFriendList()
	{
		++connect_count;
		if (connect_count < 5)
		{
			ShowFriendList();
		}
		else
		{
			Fail_Connection(999, "fail friend list");
		}
	}
	void GetFriendList(XmlDocument xmlFriendList)
	{
		connect_count = 0;
		// Reset before the slots are refilled, so the waiting-gift count matches this list alone.
		AllTakeCount = 0;
		// Kept for ShowDelPanel, which hands this document to the delete panel.
		friendXml = xmlFriendList;
		string friend_count = xmlFriendList.SelectNodes("//friend_count").Item(0).InnerText;
		Memory.Instance.friendcount = Convert.ToInt32(friend_count);
		MaxfriendCount = Convert.ToInt32(xmlFriendList.SelectNodes("//maxfriend_count").Item(0).InnerText);
        Memory.Instance.friendMax = MaxfriendCount;
		// Shows text 35 followed by "count / max", for example "… 12 / 30".
		UnityEngine.GameObject.Find("count_friendMax").gameObject.GetComponent<UISysFontLabel>().Text = String.Format("{0} {1} / {2}", msystem.TextLoad(35), friend_count, MaxfriendCount);
		
		XmlNodeList friendList = xmlFriendList.SelectNodes("//friend");
		
		// Save FUUID to an extra array
		string[] Save_fUUID = new string[friendList.Count];
		
		// Starts at 1 because slot 0 holds the player; slot i shows friend i-1. With 3 friends and
		// 6 children, slots 1–3 are filled and slots 4–5 are hidden. Save_fUUID has one entry per
		// friend in the XML, and only friends that get a slot fill their entry.
		for (int i = 1; i < friend_list.transform.childCount; i++)
		{
			GameObject currentSlot = friend_list.transform.GetChild(i).gameObject;
			// Activated first so that a slot hidden by an earlier, longer list comes back before
			// it is filled or hidden again.
			currentSlot.SetActiveRecursively(true);
			
			if(i <= friendList.Count)
			{
				string fuuid = friendList.Item(i-1).Attributes.GetNamedItem("fuuid").Value;
				string nickname = friendList.Item(i-1).Attributes.GetNamedItem("friendname").Value;
			    string comment = friendList.Item(i-1).Attributes.GetNamedItem("comment").Value; 
				string avata = friendList.Item(i-1).Attributes.GetNamedItem("friendavata").Value;
				string avataillust = friendList.Item(i-1).Attributes.GetNamedItem("avataillust").Value;
				string cntmandrake = friendList.Item(i-1).Attributes.GetNamedItem("cntmandrake").Value; 
				string cntillust = friendList.Item(i-1).Attributes.GetNamedItem("cntillust").Value;
				string didisendapresent = friendList.Item(i-1).Attributes.GetNamedItem("didisendapresent").Value;
				string istheremypresent = friendList.Item(i-1).Attributes.GetNamedItem("istheremypresent").Value;
				string lastlogin = friendList.Item(i-1).Attributes.GetNamedItem("logintime").Value;
				
				Save_fUUID[i-1] = fuuid;
				
					ListSlot (currentSlot, nickname, comment, avata, cntmandrake, cntillust, avataillust,lastlogin);
					ListSlotPresent (currentSlot, didisendapresent, istheremypresent, fuuid);
			}
			else
			{
				currentSlot.SetActiveRecursively(false);
			}
			
			// The "2_add" slot is reactivated in every case, so it stays visible even past the
			// last friend.
			if(currentSlot.name == "2_add")
			{
				currentSlot.SetActiveRecursively(true);
			}
		}
		
		// The grid is repositioned after slots are shown or hidden, so that hidden rows leave no
		// gaps.
		friend_list.GetComponent<UIGrid>().repositionNow = true;
		
		friend_UUID_All = Save_fUUID;
		
		ShowRequestFriend();
	}

	public void ShowRequestFriend(){

		string url = Memory.Instance.serverUrl + "ajax_GetRequestedFriendList.aspx";
		Dictionary<string,string> parameters = new Dictionary<string, string>();
        parameters.Add("uuid",              Memory.Instance.uuid);
        // Only page 1 is asked for, and GetRequestCount reads just the count from it.
        parameters.Add("CurrentPage",       "1");
		this.gameObject.GetComponent<HttpRequester>().Request_Form(url, parameters, GetRequestCount, Fail_ShowRequestFriend);
	}
	void Fail_ShowRequestFriend()
	{
		++connect_count;
		if (connect_count < 5)
		{
			ShowRequestFriend();
		}
		else
		{
			Fail_Connection(999, "fail request count");
		}
	}
	void GetRequestCount(XmlDocument xmlData)
	{
		connect_count = 0;
		// Takes the document's second top-level node; the count is the inner text of that node's
		// second child.
		XmlNode getXmlData = xmlData.ChildNodes[1];

		int count = Convert.ToInt32(getXmlData.ChildNodes[1].InnerText);

		if(count > 0)
		{
			RequestBadge.SetActiveRecursively(true);
			RequestCount.SetActiveRecursively(true);
			RequestCount.GetComponent<UILabel>().text = count.ToString();
		}

		// Runs after all three responses have arrived; the connection indicator is hidden here, at
		// the end of the chain.
		GetComponent<PlayMakerFSM>().Fsm.Event("next");

		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		transform.FindChild("friendList").gameObject.GetComponent<friend_list_refrash>().refrashOn = false;
	}


	/// <summary>
	/// Names and comments are URL-unescaped, and the counts are shown as sent. The login value is
	/// read as minutes and floored to whole days. 2000 minutes is 1.38 days, which floors to 1 and
	/// gives text 258 with "/c" replaced by "1". Under 1440 minutes gives text 257, and 8 days
	/// (11520 minutes) or more gives text 371. Each of these is prefixed with text 251.
	/// </summary>
	void ListSlot (GameObject Slot, string nickname, string comment, string avata, string cntmandrake, string cntillust, string illustbg, string lastLogin)
	{
		GameObject display_name = Slot.transform.FindChild("name").gameObject;
			display_name.GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(nickname);
		GameObject display_comment = Slot.transform.FindChild("comment").gameObject;
			display_comment.GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(comment);
		GameObject display_mCount = Slot.transform.FindChild("mcount").gameObject; 
			display_mCount.GetComponent<UILabel>().text = cntmandrake;
		GameObject display_iCount = Slot.transform.FindChild("icount").gameObject;
			display_iCount.GetComponent<UILabel>().text = cntillust;

		if (lastLogin != "null") {
			int dayDistance = 0;
			float minutes = Convert.ToSingle(lastLogin);
			String timeText = string.Empty;

			dayDistance = Mathf.FloorToInt(minutes/60/24);

			if (dayDistance < 1) {
				timeText = string.Format("{0}{1}", msystem.TextLoad (251), msystem.TextLoad (257));
			} else if (dayDistance >= 1 && dayDistance < 8) {
				timeText = string.Format("{0}{1}", msystem.TextLoad (251), msystem.TextLoad (258).Replace ("/c", dayDistance.ToString()));
			} else if (dayDistance >= 8) {
				timeText = string.Format("{0}{1}", msystem.TextLoad (251), msystem.TextLoad (371));
			}

			GameObject display_loginttime = Slot.transform.FindChild ("logintime").gameObject;
			display_loginttime.GetComponent<UISysFontLabel> ().Text = timeText;
		}
		
		// The avatar id is mapped through the "iconlist_Mandrake" table to a sprite name. The
		// collection is switched first, with sprite 0, so that the name lookup runs against the
		// mandrake icon collection.
		string Set_Avata = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Mandrake", "icon_name", avata);
		GameObject display_avata = Slot.transform.FindChild("avata").gameObject;
			tk2dSpriteCollectionData friendAvataCol = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
			display_avata.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(friendAvataCol ,0);
			int thisAvatarId = display_avata.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(Set_Avata);
			display_avata.GetComponent<tk2dBaseSprite>().spriteId = thisAvatarId;
		
		// The background uses illust_friend_collection, which SetFriendIllustLoad stores before it
		// calls StartFriends.
		string Set_Background = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Illust", "illust_name", illustbg);
		GameObject display_bg = Slot.transform.FindChild("illust").gameObject;
			tk2dSpriteCollectionData frienBGCol = Memory.Instance.illust_friend_collection  as tk2dSpriteCollectionData;
			display_bg.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(frienBGCol ,0);
			thisAvatarId = display_bg.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(Set_Background);
			display_bg.GetComponent<tk2dBaseSprite>().spriteId = thisAvatarId;
	}
	
	/// <summary>
	/// A send flag of "0" means no gift has been sent yet: the button gets the friend's UUID and
	/// sprite _01. Any other value clears send_uuid and shows sprite _02. A take flag of "0" hides
	/// the take button; otherwise the button gets the UUID and AllTakeCount goes up by one.
	/// </summary>
	void ListSlotPresent (GameObject Slot, string send, string take, string fuuid)
	{
		GameObject present_send = Slot.transform.FindChild("send_btn").gameObject;
		GameObject present_take = Slot.transform.FindChild("take_btn").gameObject;
		
		if (send != "0") 
		{
			present_send.GetComponent<friend_present>().send_uuid = null;
			present_send.GetComponent<UISprite>().spriteName = "UI_btn_present_friends_02";
		}
		else
		{
			present_send.GetComponent<friend_present>().send_uuid = fuuid;
			present_send.GetComponent<UISprite>().spriteName = "UI_btn_present_friends_01";
		}
		
		if (take == "0") 
		{
			present_take.SetActiveRecursively(false);
		}
		else
		{
			present_take.SetActiveRecursively(true);
			present_take.GetComponent<friend_present>().take_uuid = fuuid;
			AllTakeCount++;
		}
	}
	
	void RepositionNow()
	{
		friend_list.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void LoadUserDetail()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// The child scenes are created at this object's x and y with their own z values: -280
		// here, -350 for finding friends and -380 for requests.
		GameObject GoInfoScene = (GameObject) Instantiate(EditInfoScene, new Vector3(transform.position.x, transform.position.y,-280f), Quaternion.identity);
		friendinfo goInfo = GoInfoScene.GetComponent<friendinfo>();
		goInfo.StartEditInfo();
	}
	
	void FindFriendScene()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// The connection indicator is shown before the find scene is created, so that scene is
		// left to hide it.
		GameObject.Find ("main").gameObject.GetComponent<ingame>().ShowConnectionSever();

		GameObject InsFindSceme = (GameObject) Instantiate(FindScene, new Vector3(transform.position.x, transform.position.y,-350f), Quaternion.identity);
		findfriendmain goFindInfo = InsFindSceme.GetComponent<findfriendmain>();
		goFindInfo.StartFindFriend();
	}

	void AcceptFriendScene()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();


		GameObject InsFindSceme = (GameObject) Instantiate(RequestFriendScene, new Vector3(transform.position.x, transform.position.y,-380f), Quaternion.identity);
		friendrequestmain goFindInfo = InsFindSceme.GetComponent<friendrequestmain>();
		goFindInfo.StartRequestFriend();
	}

	void SendPresentAll()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		int fuuid_count = friend_UUID_All.GetLength(0);
		
		// An empty friend list gives alert 186 and no request.
		if(fuuid_count <= 0)
		{
			GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(186);
		}
		else
		{
			GameObject.Find ("main").gameObject.GetComponent<ingame>().ShowConnectionSever();

			SendPresentComp ();
		}
	}
	
	/// <summary>
	/// Friends are numbered from 1 in list order, and Friend_Cnt matches the array length. Two
	/// friends give Friend_Cnt "2", UUID_Friend_1 and UUID_Friend_2. Every friend in the list is
	/// sent, whatever their per-friend send flag.
	/// </summary>
	void SendPresentComp()
	{	
		string url = Memory.Instance.serverUrl + "ajax_SendPresentsToAll.aspx";
		Dictionary<string,string> parameters = new Dictionary<string, string>();
        parameters.Add("UUID_Player",      Memory.Instance.uuid);
        parameters.Add("Friend_Cnt",      friend_UUID_All.GetLength(0).ToString());
        parameters.Add("nick_name",      Memory.Instance.usernick);
		
		int uuid_num = 1;
		
		foreach(string temp in friend_UUID_All)
		{
        	parameters.Add("UUID_Friend_"+uuid_num,      temp);
			uuid_num += 1;
		}

		this.GetComponent<HttpRequester>().Request_Form(url, parameters, PresentSendConfirmAll, Fail_SendPresentComp);
	}
	
	/// <summary>
	/// Unlike the load chain, this failure does not retry; it hides the indicator and shows alert
	/// 38.
	/// </summary>
	void Fail_SendPresentComp()
	{
		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever();

		GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	
	void PresentSendConfirmAll(XmlDocument xml)
	{
		XmlNodeList sendList = xml.SelectNodes("//totalsent");
        // Reads the "count" attribute of the first totalsent element.
        count = Convert.ToInt32(sendList.Item(0).Attributes.GetNamedItem("count").Value);
		
		if(count > 0)
		{
			// The indicator stays up on this path until the reload started by PresentSendComplete
			// finishes in GetRequestCount.
			SaveAchieveData(count);
		}
		else
		{
			GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever();

			GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(16);
		}
	}

	/// <summary>
	/// Raises tutorial counter 104 on the server from its current local value by the number of
	/// gifts sent; for example, current 5 and count 3 send a next value of 8.
	/// </summary>
	void SaveAchieveData(int count)
	{
		// update item (write to server)
		string url = Memory.Instance.serverUrl + "ajax_IncTutorialValue.aspx";
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("tutorial_key", Memory.Instance.LoadTutoData.GetTableKey(104).ToString());
		parameters.Add("tutorial_id", "104");
		parameters.Add("tutorial_current_value", msystem.LoadTutoCount(104).ToString());
		
		sendcount = count;
		
		parameters.Add("tutorial_next_value", (msystem.LoadTutoCount(104) + count).ToString());
		
		// The failure callback is Fail_Connection, whose (int, string) signature this structured
		// request expects.
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<TutorialIncValueResult>(url, parameters, PresentSendComplete,Fail_Connection);
	}
	
	void PresentSendComplete(TutorialIncValueResult result)
	{
	    // On success the player gets alert text 18 with "/c" replaced by the count, and the local
	    // tutorial data is saved.
	    if(result.result ==(int)GlobalConsts.ErrorNumber.Success) {
			UnityEngine.GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(1, msystem.TextLoad(18).Replace("/c", sendcount.ToString()));
			msystem.SaveTutoData(104, sendcount);
	    }
		// The reload runs whether or not the result was a success.
		ConnectUserDB();
	}
	
	/// <summary>
	/// Both arguments are ignored. This method is the last step for the load-chain retries and the
	/// failure callback for the structured requests.
	/// </summary>
	void Fail_Connection(int result, string msg)
	{
		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever();

		GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(38);
	}
	
	void TakePresentAll()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// The empty check uses the friend count, not AllTakeCount, so with friends but no waiting
		// gifts the request still goes out.
		int fuuid_count = friend_UUID_All.GetLength(0);
		
		if(fuuid_count <= 0)
		{
			GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(186);
		}
		else
		{
			// AllTakeCount is the number of friends with a gift waiting, one watering can each.
			if(msystem.GetShopItemCount(Memory.Instance.WateringPotSlotID)+AllTakeCount <= Memory.Instance.wateringPotMax)
			{
				GameObject.Find ("main").gameObject.GetComponent<ingame>().ShowConnectionSever();

				TakePresentComp ();
			}
			else
			{
				GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(80);
			}
		}
	}
	
	void TakePresentComp()
	{	
		string url = Memory.Instance.serverUrl + "ajax_RecvPresentFromFriendAll.aspx";
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("item_table_key", Memory.Instance.LoadShopItem.GetTableKey(Memory.Instance.WateringPotSlotID).ToString());
		parameters.Add("item_id", Memory.Instance.WateringPotSlotID.ToString());

		// No friend UUIDs are sent; the request names only the watering-pot item and its table
		// key.
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<RecvPresentFromFriendAllResult>(url, parameters, PresentTakeConfirmAll, Fail_Connection);
	}
	
	void PresentTakeConfirmAll(RecvPresentFromFriendAllResult result)
	{
	    if(result.result ==(int)GlobalConsts.ErrorNumber.Success) {
			
			if(result.item_count > 0)
			{
				// The local item is updated with the id and count the server returned, and alert
				// text 19 shows that count.
				msystem.SetShopItem(result.item_id, true, result.item_count);
				UnityEngine.GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(1, msystem.TextLoad(19).Replace("/c", result.item_count.ToString()));
			}
			else 
			{
				GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert(17);
			}
			
			// The screen is reloaded only after a success; a failed result goes to Fail_Connection
			// without a reload.
			ConnectUserDB();
		} else {
			this.Fail_Connection(999, "fail take all");
		}
	}
}
