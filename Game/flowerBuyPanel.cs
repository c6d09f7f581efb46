/*
 * Runs a purchase popup for one flower position in a pot. StartView must be called first: it
 * stores the id, the price pair, the target pot and the flower, and shows the price. A buy touch
 * checks the locally stored balance, then either posts the purchase or sends the player to the
 * shop for that currency. On success the reply handler updates local illustration data, balances
 * and pot visuals and destroys the popup. Sync codes refetch data, and failures hide the overlay
 * and alert.
 */
using UnityEngine;
using System.Collections.Generic;

public class flowerBuyPanel : MonoBehaviour {
	
	public GameObject priceiconObj;
	public GameObject priceObj;
	
	int illustID;
	/// <summary>
	/// illustPrice[0] is the currency type and illustPrice[1] the amount. The type is used directly
	/// as an index into the user data array, where money sits at 1 and star at 2.
	/// </summary>
	int[] illustPrice;
	
	GameObject potObj;
	GameObject flowerObject;
	
	public void StartView(int getid, int[] priceData,int pot_id,GameObject flowerObj) {
		// Needs a scene object named pot plus the id, e.g. pot_id 3 finds "pot3". The pot is kept
		// for the success handler's effects.
		potObj = GameObject.Find(string.Format("pot{0}", pot_id)).gameObject;
		flowerObject = flowerObj;
		illustID = getid;
		illustPrice = priceData;
		
		if(illustPrice[0] == 1){
			priceiconObj.GetComponent<UISprite>().spriteName = "UI_coin_so";
		}else{
			priceiconObj.GetComponent<UISprite>().spriteName = "UI_eru_so";
		}
		
		priceObj.GetComponent<UILabel>().text = illustPrice[1].ToString();
	}
	
	void closeWin() {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(gameObject);
	}
	
	void BuyFlowerPosition() {
		
		// Type 1 compares against money and type 2 against star. For example, price {2, 30} with
		// 25 star fails and opens the shop for currency 2.
		if(msystem.LoadUserData()[illustPrice[0]]>=illustPrice[1])
		{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// The overlay stays up until a reply handler or Fail_Connection hides it.
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		ProcessFlowerPos();
		
		}
		else{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
		GameObject.Find("main").GetComponent<ingame>().GoShop(illustPrice[0]);
		}
		
	}
	
	void ProcessFlowerPos() {
		string url = Memory.Instance.serverUrl + "ajax_BuyIllust.aspx";
		Dictionary<string, string> postVars = new Dictionary<string, string>();
		
		postVars.Add("user_key",Memory.Instance.userkey);
        postVars.Add("uuid",Memory.Instance.uuid);
		postVars.Add("current_illust",Memory.Instance.LoadIllustData);
		postVars.Add("current_money", msystem.LoadUserData()[1].ToString());
		postVars.Add("current_star", msystem.LoadUserData()[2].ToString());
		
		// Only the value built by SaveIllustDataTemp is sent here; the local SaveIllustData call
		// waits for the success reply.
		postVars.Add("illust",msystem.SaveIllustDataTemp(illustID));
		
		// One of star and money carries the price and the other is "0". Type 1 fills money, and
		// any other type fills star.
		if(illustPrice[0] == 1){
			postVars.Add("star","0");
			postVars.Add("money",illustPrice[1].ToString());
		}else{
			postVars.Add("star",illustPrice[1].ToString());
			postVars.Add("money","0");
		}
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<BuyIllustResult>(url,postVars,SaveNewUserDataResult,Fail_Connection);
	}
	
	/// <summary>
	/// 0 means success. 511 and 517 make the client fetch the server's currency or slot data again
	/// and then alert the player. Any other code hides the overlay and shows alert 38.
	/// </summary>
	void SaveNewUserDataResult(BuyIllustResult result) {
		switch (result.result)
		{
		case (int)GlobalConsts.ErrorNumber.Success:
			msystem.SaveIllustData(illustID);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, false, 1, false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, false, 2, false);
			potObj.GetComponent<pot>().SetFlowerPos();
			potObj.GetComponent<pot>().potUpgradeFx();
			flowerObject.GetComponent<flower>().GrowFx();
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			Destroy(gameObject);
			break;
		  // Sync replies refetch data, hide the overlay and alert, but leave the popup open.
		  case (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY:
			GetUserData();
			break;
		  case (int)GlobalConsts.ErrorNumber.NEED_SYNC_ILLUST:
			GetIllustData();
			break;
		  default:
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
			break;
		}
	}
	
	void GetUserData() {
		string url = Memory.Instance.serverUrl + "ajax_GetCurrency.aspx";
		Dictionary<string, string> postVars = new Dictionary<string, string>();
		
		postVars.Add("user_key",Memory.Instance.userkey);
        postVars.Add("uuid",Memory.Instance.uuid);
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetCurrencyResult>(url,postVars,GetUserDataResult,Fail_Connection);
	}
	
	void GetUserDataResult(GetCurrencyResult result) {
		int[] userData = msystem.LoadUserData();
        // Only money, star and index 8 are overwritten before the whole array is saved back.
        userData[1] = result.money;
        userData[2] = result.star;
        userData[8] =  result.heart;
        msystem.SaveUserData(userData);
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
	}
	
	
	
	void GetIllustData() {
		string url = Memory.Instance.serverUrl + "ajax_GetIllust.aspx";
		Dictionary<string, string> postVars = new Dictionary<string, string>();
		
		postVars.Add("user_key",Memory.Instance.userkey);
        postVars.Add("uuid",Memory.Instance.uuid);
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetIllustResult>(url,postVars,GetIllustResult,Fail_Connection);
	}
	//GetIllustResult
    void GetIllustResult(GetIllustResult result) {
        // This cached value is what the next purchase sends as current_illust.
        Memory.Instance.LoadIllustData = result.illust;
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
    }
	
	 /// <summary>
	 /// Shared by all three requests. Unlike success, it does not destroy the popup.
	 /// </summary>
	 void Fail_Connection(int result, string msg) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	
}
