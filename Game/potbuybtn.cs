/*
 * Runs the purchase window for a locked pot. setPotID stores the pot and the caller's object,
 * reads the buy price, fills the price labels and shows the window. PotBuyBtn then either sends a
 * level-1 upgrade request to the server or sends the player to the shop. The server's reply either
 * applies the new balances and pot level or triggers a currency or pot-level resync, and each
 * resync ends in an alert.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;

public class potbuybtn : MonoBehaviour {

	public GameObject priceiconObj;
	public GameObject priceObj;

	int potID;
	int usercoin;
	/// <summary>
	/// setprice_type is both the currency kind and the user data slot it is paid from: 1 is money
	/// and 2 is star, the slots BuyPot reads as current_money and current_star. setprice is the
	/// amount.
	/// </summary>
	int setprice;
	int setprice_type;
	int pot_open;

	GameObject PostObj;

	public void setPotID(int insertpotid, GameObject post){
		potID = insertpotid;
		PostObj = post;
		SetUserData();
	}


	void SetUserData(){
		int[] user = msystem.LoadUserData();
		pot_open = user[(potID + 2)];

		// Only a pot that is still closed (level 0) gets a price. For any other pot or level,
		// getPrice returns two zeros, giving type 0 and price 0.
		setprice_type = getPrice(potID, pot_open)[0];
		setprice = getPrice(potID, pot_open)[1];

		// usercoin is the balance in the slot named by the price type; for example, type 2 reads
		// user[2].
		usercoin = user[(setprice_type)];
		if(setprice_type == 1)
		{
			priceiconObj.GetComponent<UISprite>().spriteName = "UI_coin_so";
		}
		else
		{
			priceiconObj.GetComponent<UISprite>().spriteName = "UI_eru_so";
		}
		priceObj.GetComponent<UILabel>().text = setprice.ToString();

		// The FSM receives both the object passed to setPotID and the scene object named pot plus
		// the id, such as pot3.
		this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("pot_post").Value = PostObj;
		this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("pot").Value = GameObject.Find("pot"+potID).gameObject;
		this.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
	}


	void closeWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(this.gameObject);
	}

	int[] getPrice(int _potID, int pot_open){
		int[] price = new int[2];
		if(_potID == 1 && pot_open == 0)
		{
			price = msystem.GetPriceData("pot1_buy_price");
		}
		else if(_potID == 2 && pot_open == 0)
		{
			price = msystem.GetPriceData("pot2_buy_price");
		}
		else if(_potID == 3 && pot_open == 0)
		{
			price = msystem.GetPriceData("pot3_buy_price");
		}
		else if(_potID == 4 && pot_open == 0)
		{
			price = msystem.GetPriceData("pot4_buy_price");
		}
		return price;
	}


	void PotBuyBtn(){
		// The comparison uses the balance cached when the window opened, not a fresh read.
		if(usercoin >= setprice)
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().BuyItemSE();
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			this.BuyPot();
		}else{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			GameObject.Find("main").gameObject.GetComponent<ingame>().GoShop(setprice_type);
		}
	}

	public void BuyPot(){
		string url = Memory.Instance.serverUrl + "ajax_UpgradePodLevel.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("pod_number", potID.ToString());
		// A purchase always asks for level 1 from current level 0. The price goes in whichever
		// currency field setprice_type selects, and the other field is 0.
		parameters.Add("pod_level", "1");
		if(setprice_type == 1)
		{
			parameters.Add("money", setprice.ToString());
			parameters.Add("star", "0");
		}else{
			parameters.Add("money", "0");
			parameters.Add("star", setprice.ToString());
		}
		parameters.Add("current_pod_level", "0");
		// Balances here are read fresh from saved user data, unlike usercoin.
		parameters.Add("current_money", msystem.LoadUserData()[1].ToString());
		parameters.Add("current_star", msystem.LoadUserData()[2].ToString());
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<UpgradePodResult>(url, parameters, PotBuyComplete, Fail_Connection);
	}

	private void PotBuyComplete(UpgradePodResult result)
	{
		// 0 applies the server's balances and pot level; 511 resyncs currency and 518 resyncs pot
		// levels. Any other code hides the connection indicator and shows alert 38.
		switch(result.result)
		{
		case (int)GlobalConsts.ErrorNumber.Success:
				GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, false, 1, false);
				GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, false, 2, false);
				msystem.PotLevelUp(result.pod_number, result.pod_level);
				GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
				this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("potid").Value = potID;
				this.GetComponent<PlayMakerFSM>().Fsm.Event("use");
		break;
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY:
				GetUserData();
		break;
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_POD_LEVEL:
				GetPotLevelData();
		break;
		default:
				GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
				GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
		break;

		}
	}

	/// <summary>
	/// Fetches the server's currency totals; it is called when the upgrade result asks for a
	/// currency resync.
	/// </summary>
	void GetUserData(){
		string url = Memory.Instance.serverUrl + "ajax_GetCurrency.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetCurrencyResult>(url, parameters, GetUserDataResult, Fail_Connection);
	}

	private void GetUserDataResult(GetCurrencyResult result)
	{
		// Overwrites money, star and slot 8 (heart) with the server's values and saves them. It
		// then hides the indicator, shows alert 339 and refreshes the displayed user data.
		int[] user = msystem.LoadUserData();
		user[1] = result.money;
		user[2] = result.star;
		user[8] = result.heart;
		msystem.SaveUserData(user);
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
	}


	/// <summary>
	/// Fetches all four pot levels for a pot-level resync.
	/// </summary>
	void GetPotLevelData(){
		string url = Memory.Instance.serverUrl + "ajax_GetPodLevel.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetPodLevelResult>(url, parameters, GetPotLevelResult, Fail_Connection);
	}

	private void GetPotLevelResult(GetPodLevelResult result)
	{
		// Slots 3 to 6 receive pod_1 to pod_4, the same layout SetUserData reads through potID +
		// 2.
		int[] user = msystem.LoadUserData();
		user[3] = result.pod_1;
		user[4] = result.pod_2;
		user[5] = result.pod_3;
		user[6] = result.pod_4;
		msystem.SaveUserData(user);
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
	}

	#region fail connection
	/// <summary>
	/// Every request failure, whatever its code or message, hides the indicator and shows alert 38.
	/// </summary>
	private void Fail_Connection(int result, string msg)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	#endregion

}
