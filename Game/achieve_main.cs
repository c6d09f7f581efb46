/*
 * Shows the achievement list window. On open and after every claim or resync, it first pushes the
 * local counters for tutorial ids 101 to 105 (skipping 104) to the server, and only a success
 * reply fills the rows from the "achieve" table. A shown row is dimmed, claimable or marked as
 * received according to CheckCondition and the saved achieve state. GetAchieveReward sends a
 * currency or item claim. On success the local data is updated and the list is re-synced. A sync
 * error reply re-reads currency, inventory or a tutorial value using keys the claim stored in
 * fields, then re-syncs too.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class achieve_main : MonoBehaviour {
	public GameObject alertWindow;
	
	/// <summary>
	/// Parent of the fixed row objects: its child count caps how many achievements can show, its
	/// UIGrid lays them out, and its parent holds the SpringPanel that page changes scroll.
	/// </summary>
	public GameObject listObj;
	
	private int Page;
	
	private GameObject ShowConnectServer;
	
	/// <summary>
	/// Progress text such as "3 / 10", written by CheckCondition as a side effect and appended to
	/// the row text in ShowList, so CheckCondition must run for a row before that row's text is
	/// set.
	/// </summary>
	private string dis2;
	
	/// <summary>
	/// Copies of the last claim's arguments, kept for the reward alert shown when the server
	/// replies, since the reply handlers only receive the server result.
	/// </summary>
	int reward_item_id;
	int reward_item_type;
	string reward_item_count;
	/// <summary>
	/// Table keys and ids of the last claim, read by GetItemData and GetTutorialData when the
	/// server asks for a resync; the item pair is set only by an item claim, the tutorial pair by
	/// either claim type, and both stay null until then.
	/// </summary>
	string returnitemkey;
	string returnitemid;
	string returntutokey;
	string returntutoid;
	
	/// <summary>
	/// Page moves between 1 and PageMax, but the list is rebuilt the same way whatever the
	/// page.
	/// </summary>
	int PageMax = 4;
	
	
	/// <summary>
	/// Rows of the "achieve" table, indexed by row position; CheckCondition and GetRewardIcon take
	/// the same position, so they read whatever ShowList loaded last.
	/// </summary>
	Dictionary<int, Dictionary<string, string>> getDB =
			new Dictionary<int, Dictionary<string, string>>();
	
	/// <summary>
	/// Page starts at 1, and the first sync starts the chain that ends in ShowList.
	/// </summary>
	void Start () {
		Page = 1;
		CheckAchieveList();
	}
	
	/// <summary>
	/// The main state machine gets "move_in" before this window is destroyed, so the main view
	/// comes back.
	/// </summary>
	void CloseWin(){
		GameObject.Find("main").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("move_in");
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(this.gameObject);
	}
	
	
	
	
	/// <summary>
	/// Builds the tutorial_list payload from the local value and table key of each tutorial id and
	/// posts it, with ResultAchieve as the reply handler. Every refresh in this class goes through
	/// here, so the server holds the local counters before the list is drawn.
	/// </summary>
	void CheckAchieveList() {
		string url = Memory.Instance.serverUrl + "ajax_IncTutorialValues.aspx";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("user_key", Memory.Instance.userkey);
		param.Add("uuid", Memory.Instance.uuid);

		UpdateDataSlotList tutorial_list = default(UpdateDataSlotList);
		tutorial_list.list = new List<UpdateDataSlotList.UpdateSlot>();
		
		// i runs 101 to 105 and the continue drops 104, so four slots are sent: 101, 102, 103 and
		// 105.
		for(int i = 101 ; i < 106 ; i++){
			if(i==104) continue;
			tutorial_list.Add(new UpdateDataSlotList.UpdateSlot{
					id = i,
					key = Memory.Instance.LoadTutoData.GetTableKey(i),
					next_value = Memory.Instance.LoadTutoData.Get(i),
			});
		}
		
		param.Add("tutorial_list", tutorial_list.ToString());
		
		GetComponent<HttpRequester_ForStructure>().Request_None_Data(url, param, ResultAchieve);
	}
	
	/// <summary>
	/// Any result other than success restores the main view, shows alert 38, hides the connection
	/// indicator and destroys this window, so a failed sync never leaves a half-filled list open.
	/// </summary>
	void ResultAchieve(int result, string msg){
		if(result == (int)GlobalConsts.ErrorNumber.Success) {
			ShowList();
		} else{
			GameObject.Find("main").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("move_in");
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Child i shows getDB row i only when i is within the table and msystem.CheckAchieve passes
	/// for its check_id; otherwise the child is hidden. A shown row gets state 1 when
	/// CheckCondition passes, state 0 when it does not (alpha 0.5, button hidden), and state 2 when
	/// the saved achieve state is 1 or more.
	/// </summary>
	void ShowList(){

		getDB = OwlDataAssetManager.Instance.FindData("achieve", "show", "1");
		for(int i = 0; i < listObj.transform.GetChildCount() ; i++){
			GameObject child = listObj.transform.GetChild(i).gameObject;
			achieve_list list = child.GetComponent<achieve_list>();
			
			GameObject nextButton = child.transform.FindChild("Button").gameObject;
			
			// Rows and buttons are switched back on first because an earlier draw may have hidden
			// them.
			child.SetActiveRecursively(true);
			nextButton.SetActiveRecursively(true);
				
			if(i < getDB.Count){
				if(msystem.CheckAchieve(getDB[i]["check_id"])){
					child.transform.FindChild("icon").gameObject.GetComponent<UISprite>().spriteName = getDB[i]["icon"];
					child.transform.FindChild("icon").gameObject.GetComponent<UISprite>().MakePixelPerfect();
					child.transform.FindChild("icon").gameObject.GetComponent<UISprite>().alpha = 1.0f;
					child.transform.FindChild("bg").gameObject.GetComponent<UISprite>().alpha = 1.0f;
					child.transform.FindChild("rewardslot").gameObject.GetComponent<UISprite>().alpha = 1;
					child.transform.FindChild("title").gameObject.GetComponent<UISysFontLabel>().Text = getDB[i]["title"];
					
					// temp[0] is the reward sprite name, temp[1] the count or, for seed rewards,
					// the item name.
					string[] temp = GetRewardIcon(i);
					child.transform.FindChild("rewardcount").gameObject.GetComponent<UISysFontLabel>().Text = temp[1];
					child.transform.FindChild("rewardicon").gameObject.GetComponent<UISprite>().spriteName = temp[0];
					
					list.achieveId = getDB[i]["id"];
					
					// CheckCondition also writes dis2, which this row's text uses below.
					if(CheckCondition(i)){
						list.state = 1; 		// 보상 받기 버튼
					} else {
						nextButton.SetActiveRecursively(false);
						child.transform.FindChild("icon").gameObject.GetComponent<UISprite>().alpha = 0.5f;
						child.transform.FindChild("bg").gameObject.GetComponent<UISprite>().alpha = 0.5f;
						child.transform.FindChild("rewardslot").gameObject.GetComponent<UISprite>().alpha = 0.5f;
						list.state = 0;
					}
					
					// Checked after the condition, so a received reward always wins: the label
					// becomes text 181 and the button is hidden even when the condition passed.
					if(msystem.AchieveState(getDB[i]["id"]) >= 1){
						child.transform.FindChild("rewardcount").gameObject.GetComponent<UISysFontLabel>().Text	= msystem.TextLoad(181); // 수령완료
						nextButton.SetActiveRecursively(false);
						list.state = 2;
					}
					child.transform.FindChild("text").gameObject.GetComponent<UISysFontLabel>().Text = getDB[i]["dis"] + System.Environment.NewLine + dis2;
				}else{
					child.SetActiveRecursively(false);
				}
				
			}else{
				child.SetActiveRecursively(false);
			}
		}
		
		// The "start" event and the grid reposition run only after every row is set, so the layout
		// works on the final set of rows.
		GetComponent<PlayMakerFSM>().Fsm.Event("start");
		listObj.GetComponent<UIGrid>().repositionNow = true;
		// The indicator is hidden here because this is the end of the sync that CheckAchieveList
		// started.
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
	}
	
	/// <summary>
	/// Picks the check by the row's condi_type, writes the progress text to dis2 and returns
	/// whether the target is met. An unknown type returns false and leaves dis2 as the previous row
	/// set it. Example for "mandrake" with 12 mandrakes and condi_c3 "10": dis2 becomes "12 / 10"
	/// and the result is true.
	/// </summary>
	bool CheckCondition(int i){
		switch(getDB[i]["condi_type"]){
		case "mandrake":
			dis2 = string.Format("{0} / {1}", msystem.GetAllMandrakeTotalCount(), getDB[i]["condi_c3"]);
			if (msystem.GetAllMandrakeTotalCount() >= getDB[i]["condi_c3"].ToInt()) {
				return true;
			}
			break;
		case "smandrake":
			// The target here is fixed at 4 for the secret count of group condi_c1 rather than
			// read from the row.
			dis2 = string.Format("{0} / 4", msystem.GetSecretDefaultCount(getDB[i]["condi_c1"].ToInt()));
			if (msystem.GetSecretDefaultCount(getDB[i]["condi_c1"].ToInt()) >= 4) {
				return true;
			}
			break;
		case "pot_mand":
			dis2 = string.Format("{0} / 9", msystem.PotTypeMandrakeCount(getDB[i]["condi_c1"].ToInt(), getDB[i]["condi_c2"].ToInt()));
			// Needs exactly 9, so the test is == rather than >=.
			if (msystem.PotTypeMandrakeCount(getDB[i]["condi_c1"].ToInt(), getDB[i]["condi_c2"].ToInt()) == 9) {
				return true;
			}
			break;
		case "counter":
			dis2 = string.Format("{0} / {1}", msystem.GetAchieveCount(getDB[i]["id"]), getDB[i]["condi_c3"]);
			if (msystem.GetAchieveCount(getDB[i]["id"]) >= getDB[i]["condi_c3"].ToInt()) {
				return true;
			}
			break;
		// Both values are seconds and are shown truncated to whole hours, each followed by text
		// 160; 9000 against a target of 36000 shows "2 / 10" with the suffix, while the test below
		// still compares raw seconds.
		case "play_time":
			dis2 = string.Format("{0:D}{2} / {1}{2}",
				msystem.GetAchieveCount(getDB[i]["id"]) / 60 / 60,
				getDB[i]["condi_c3"].ToInt() / 60 / 60, msystem.TextLoad(160));
			if (msystem.GetAchieveCount(getDB[i]["id"]) >= getDB[i]["condi_c3"].ToInt()) {
				return true;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Returns sprite and label for the row's reward. Type "1" maps item_id 1, 2 and 8 to the coin,
	/// eru and heart sprites and keeps the count as the label. Type "2" uses the watering sprite
	/// for item 140, and otherwise the mandrake sprite with the seed name from seeditemList as the
	/// label instead of the count. Any other type or id leaves the sprite empty.
	/// </summary>
	string[] GetRewardIcon(int i){
		string[] a = new string[2]{string.Empty, string.Empty};
		a[1] = getDB[i]["item_count"];
		switch(getDB[i]["item_type"]){
		case "1":
			switch(getDB[i]["item_id"]) {
			case "1": 
				a[0] = "UI_coin_so"; break;
			case "2": 
				a[0] = "UI_eru_so"; break;
			case "8": 
				a[0] = "UI_heart_so"; break;
			}
			break;
		case "2":
			if (getDB[i]["item_id"] == "140") {
				a[0] = "UI_watering_s";
			} else {
			a[1] = OwlDataAssetManager.Instance.
					GetDataById("seeditemList", "name", getDB[i]["item_id"]);
			a[0] = "UI_mandrake_so"; }
			break;
		}
		
		return a;
	}
	

	/// <summary>
	/// Moves back a page only while above page 1, scrolls the panel to y 432 and re-syncs; on page
	/// 1 only the touch sound plays.
	/// </summary>
	void PagePrev(tk2dButton source)
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		if(Page > 1){
			Page--;
			
			listObj.transform.parent.gameObject.GetComponent<SpringPanel>().target.y = 432; //MaxHeight:432
			listObj.transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
			
			CheckAchieveList();
		}
	}
	
	/// <summary>
	/// Mirrors PagePrev, stopping at PageMax.
	/// </summary>
	void PageNext(tk2dButton source) {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		if(Page < PageMax){
			Page++;
			listObj.transform.parent.gameObject.GetComponent<SpringPanel>().target.y = 432; //MaxHeight:432
			listObj.transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
			
			CheckAchieveList();
		}
	}
	
	
	// 서버 리턴 아니면 안사라짐
	public void GetAchieveReward(string rewardType, int itemcount, int itemid, int tutoid)
	{
		// Type "1" posts a currency claim, type "2" an item claim, and any other type sends
		// nothing. Both send the tutorial key and id with the current local count and count + 1 as
		// the next value.
		reward_item_id = itemid;
		reward_item_type = rewardType.ToInt();
		reward_item_count = itemcount.ToString();
		
		if(rewardType == "1") {//화폐 증감일때.
			string url = Memory.Instance.serverUrl + "ajax_TutorialRewardForCurrency.aspx";
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("user_key", Memory.Instance.userkey);
			param.Add("uuid", Memory.Instance.uuid);

			// Tutorial key and id are stored here because a 514 reply re-reads the tutorial value
			// with them; the item branch stores them too, and the shop item key and id for a 515 reply.
			returntutokey = Memory.Instance.LoadTutoData.GetTableKey(tutoid).ToString();
			returntutoid = tutoid.ToString();
			
			param.Add("tutorial_key", Memory.Instance.LoadTutoData.GetTableKey(tutoid).ToString());
			param.Add("tutorial_id", tutoid.ToString());
			
			param.Add("tutorial_current_value", msystem.LoadTutoCount(tutoid).ToString());
			param.Add("tutorial_next_value", (msystem.LoadTutoCount(tutoid)+1).ToString());
			int money = 0;
			int star = 0;
			int heart = 0;
			// Only the amount matching itemid gets itemcount and the other two are sent as 0; an
			// itemid matching none of the three sends all zeros.
			switch(itemid){
			case (int)ItemType.COIN: money = itemcount; break;
			case (int)ItemType.STAR: star = itemcount; break;
			case (int)ItemType.HEART: heart = itemcount; break;
			}
			param.Add("money", money.ToString());
			param.Add("star", star.ToString());
			param.Add("heart", heart.ToString());
			
			GetComponent<HttpRequester_ForStructure>().Request_For_Structured<TutorialRewardForCurrencyResult>(url, param, GetRewardMoney, Fail_Connection);
		} else if(rewardType == "2") { // 아이템 증감일때.
			string url = Memory.Instance.serverUrl + "ajax_TutorialRewardForItem.aspx";
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("user_key", Memory.Instance.userkey);
			param.Add("uuid", Memory.Instance.uuid);

			param.Add("tutorial_key", Memory.Instance.LoadTutoData.GetTableKey(tutoid).ToString());
			param.Add("tutorial_id", tutoid.ToString());
			
			param.Add("tutorial_current_value", msystem.LoadTutoCount(tutoid).ToString());
			param.Add("tutorial_next_value", (msystem.LoadTutoCount(tutoid)+1).ToString());
			
			returntutokey = Memory.Instance.LoadTutoData.GetTableKey(tutoid).ToString();
			returntutoid = tutoid.ToString();
			returnitemkey = Memory.Instance.LoadShopItem.GetTableKey(itemid).ToString();
			returnitemid = itemid.ToString();
			param.Add("item_table_key", Memory.Instance.LoadShopItem.GetTableKey(itemid).ToString());
			param.Add("item_id", itemid.ToString());
			param.Add("item_count", itemcount.ToString());
			GetComponent<HttpRequester_ForStructure>().Request_For_Structured<TutorialRewardForItemResult>(url, param, GetRewardItems, Fail_Connection);
		}
		
	}
	/// <summary>
	/// On success, the returned money, star and heart go to ChangeUserData for slots 1, 2 and 8.
	/// Tutorial value 1 is saved for the claimed id, the reward alert is shown and the list is
	/// re-synced. Sync errors start the matching resync, and other result codes get no handling
	/// here.
	/// </summary>
	void GetRewardMoney(TutorialRewardForCurrencyResult result) {
		switch(result.result) {
		case (int)GlobalConsts.ErrorNumber.Success:
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, true, 1, false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, true, 2, false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.heart, true, 8, false);
			
			msystem.SaveTutoData(result.tutorial_id, 1);
			
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowGetItemAlert(msystem.GetItemString(reward_item_type, reward_item_id, reward_item_count));
			
			CheckAchieveList();
			break;
		// 동기화 일치 오류
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY: // currency
			GetUserData();
			break;
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL: // tutorial
			GetTutorialData();
			break;
		}
	}
	/// <summary>
	/// On success, the returned item count goes to SetShopItem and tutorial value 1 is saved; the
	/// same alert and list re-sync as a currency claim follow. Inventory or tutorial sync errors
	/// start the matching resync.
	/// </summary>
	void GetRewardItems(TutorialRewardForItemResult result) {
		switch(result.result) {
		case (int)GlobalConsts.ErrorNumber.Success:
			msystem.SetShopItem(result.item_id, true, result.item_count);
			msystem.SaveTutoData(result.tutorial_id, 1);
			
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowGetItemAlert(msystem.GetItemString(reward_item_type, reward_item_id, reward_item_count));
			
			CheckAchieveList();
			break;
		// 동기화 일치 오류
		
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY: // item
			GetItemData();
			break;
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL: // tutorial
			GetTutorialData();
			break;
		}
	}
	
	#region Get User Data
	/// <summary>
	/// Resync for NEED_SYNC_CURRENCY: reads the server's currency totals.
	/// </summary>
	void GetUserData() {
		string url = Memory.Instance.serverUrl + "ajax_GetCurrency.aspx";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("user_key", Memory.Instance.userkey);
		param.Add("uuid", Memory.Instance.uuid);
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetCurrencyResult>(url, param, GetUserDataResult, Fail_Connection);
	}
	/// <summary>
	/// Overwrites slots 1, 2 and 8 of the saved user data with the server values, the same slots a
	/// currency claim credits. It then shows alert 339, redraws the totals and re-syncs the list.
	/// </summary>
	void GetUserDataResult(GetCurrencyResult result) {
		int[] temp = msystem.LoadUserData();
		
		temp[1] = result.money;
		temp[2] = result.star;
		temp[8] = result.heart;
		
		msystem.SaveUserData(temp);
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
		CheckAchieveList();
	}
	#endregion
	#region Get Item Data
	/// <summary>
	/// Asks only for the item of the last item claim, using returnitemkey and returnitemid.
	/// </summary>
	void GetItemData() {
		string url = Memory.Instance.serverUrl + "ajax_GetInventoryValue.aspx";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("user_key", Memory.Instance.userkey);
		param.Add("uuid", Memory.Instance.uuid);
		param.Add("item_table_key", returnitemkey);
		param.Add("item_id", returnitemid);
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetInventoryResult>(url, param, GetItemDataResult, Fail_Connection);
	}
	/// <summary>
	/// Sets the local count of that item to the server's value before the alert and list re-sync.
	/// </summary>
	void GetItemDataResult(GetInventoryResult result) {
		msystem.SetInventory(result.item_id, result.item_count);
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
		CheckAchieveList();
	}
	#endregion
	#region Get Tutorial Data
	/// <summary>
	/// Uses the tutorial key and id stored by the last claim of either type.
	/// </summary>
	void GetTutorialData() {
		string url = Memory.Instance.serverUrl + "ajax_GetTutorialValue.aspx";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("user_key", Memory.Instance.userkey);
		param.Add("uuid", Memory.Instance.uuid);
		param.Add("tutorial_key", returntutokey);
		param.Add("tutorial_id", returntutoid);
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetTutorialResult>(url, param, GetTutorialDataResult, Fail_Connection);
	}
	/// <summary>
	/// Replaces the local tutorial value with the server's, then shows the same alert and re-syncs
	/// the list as the other resyncs.
	/// </summary>
	void GetTutorialDataResult(GetTutorialResult result) {
		msystem.SetTutoData(result.tutorial_id, result.tutorial_value);
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
		CheckAchieveList();
	}
	#endregion
	/// <summary>
	/// Handles failed claims and resyncs by hiding the indicator and showing alert 38; unlike a
	/// failed list sync in ResultAchieve, it leaves the window open.
	/// </summary>
	void Fail_Connection(int result, string msg) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
}
