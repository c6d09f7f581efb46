/*
 * Drives the pot upgrade window. setPotID hides the completed panel, records the pot and calls
 * SetUserData. SetUserData fills the title and level labels, checks the next level's unlock
 * threshold against GetIllustHaveCount, shows either the regular price or the nowbuy price, and
 * draws the pot's flower icons. PotUpgradeBtn and PotUpgradeNowBtn check the balance and call
 * PotLevelUp, which sends the upgrade to the server. Success applies the new balances and level,
 * the two sync codes refetch currency or pot levels, and failures show an alert.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class potupgradeconfirm : MonoBehaviour {

	/// <summary>
	/// These are the objects for the regular upgrade: lock icon, price button, currency icon,
	/// amount label and condition text.
	/// </summary>
	public GameObject lockiconObj;
	public GameObject priceBtnObj;
	public GameObject priceiconObj;
	public GameObject priceObj;
	public GameObject pricecondiObj;

	//이벤트로 구입 할 수 있게 활성화
	public GameObject nowpriceBtnObj;
	/// <summary>
	/// Together with nowpriceBtnObj, these are used only when the unlock threshold is not met,
	/// showing the nowbuy price in place of the regular one.
	/// </summary>
	public GameObject nowpriceiconObj;
	public GameObject nowpriceObj;
	
	public GameObject level_now;
	public GameObject level_next;

	//재료 들어가는 부분
	public GameObject upgradePanelObj;
	public GameObject completeObj;

	public GameObject confirmWin;

	#region [ 레벨업 문구 ]
	public GameObject title_obj;
	public GameObject msg_obj;
	#endregion

	#region [ 유저가 화분에 맞는 레벨 곤충 가지고있는 지 보여주는 리스트]
	/// <summary>
	/// Its children are the icon slots; SetUserData fills one per flower of this pot and hides the
	/// rest.
	/// </summary>
	public GameObject mList;
	#endregion


	/// <summary>
	/// Pot number 1 to 4; user data slot potID + 2 holds its level.
	/// </summary>
	int potID;

	public void setPotID(int insertpotid){
		// completeObj starts hidden; SetUserData shows it only when the pot is already at
		// potLvMax.
		completeObj.SetActiveRecursively(false);
		potID = insertpotid;
		// The FSM gets the scene object named pot plus the id, such as pot2 for potID 2.
		this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("pot").Value = GameObject.Find("pot"+potID).gameObject;
		SetUserData();
	}

	void SetUserData(){
		// In text 13, /lv is replaced by the current level and /at by the text whose id equals
		// potID.
		title_obj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(13).Replace("/lv", msystem.LoadUserData()[(potID+2)].ToString()).Replace("/at", msystem.TextLoad(potID));
		level_now.GetComponent<UILabel>().text = string.Format("Lv.{0}", msystem.LoadUserData()[(potID+2)]);

		// Levels below potLvMax can still be upgraded. At or above it, the upgrade panel is
		// swapped for the completed one.
		if(msystem.LoadUserData()[(potID+2)] < Memory.Instance.potLvMax)
		{
			// The unlock threshold is the value column of the setting row named by the regular
			// upgrade key, such as pot1_up_lv2 for pot 1 at level 2. Only the first match, index
			// 0, is used.
			Dictionary<int, Dictionary<string,string>> tempdic1 = OwlDataAssetManager.Instance.FindData("setting","name",getkey(potID, msystem.LoadUserData()[(potID+2)], false));

			// Example: with a threshold of 10, 12 owned illustrations unlock the regular upgrade,
			// while 9 show the lock and the nowbuy price.
			if(msystem.GetIllustHaveCount() >= OwlStringExtensions.ToInt(tempdic1[0]["value"]))
			{
				lockiconObj.GetComponent<UISprite>().spriteName = "UI_main_btn_main";
				level_next.GetComponent<UILabel>().text = string.Format("Lv.{0}", (msystem.LoadUserData()[(potID+2)] +1).ToString());
				nowpriceBtnObj.SetActiveRecursively(false);
				// A price array holds the currency type at index 0 (1 shows the coin icon) and the
				// amount at index 1.
				if(getPrice(potID, msystem.LoadUserData()[(potID+2)], false)[0] == 1)
				{
					priceiconObj.GetComponent<UISprite>().spriteName = "UI_coin_so";
				}
				else
				{
					priceiconObj.GetComponent<UISprite>().spriteName = "UI_eru_so";
				}
				priceObj.GetComponent<UILabel>().text = getPrice(potID, msystem.LoadUserData()[(potID+2)], false)[1].ToString();
				pricecondiObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(224);
			}else
			{
				#region [ 업그레이드 조건이 해당 되지 않는 화분 일 때]
				lockiconObj.GetComponent<UISprite>().spriteName = "UI_LockIcon";
				level_next.SetActiveRecursively(false);
				priceBtnObj.SetActiveRecursively(false);
				if(getPrice(potID, msystem.LoadUserData()[(potID+2)], true)[0] == 1)
				{
					nowpriceiconObj.GetComponent<UISprite>().spriteName = "UI_coin_so";
				}
				else
				{
					nowpriceiconObj.GetComponent<UISprite>().spriteName = "UI_eru_so";
				}
				nowpriceObj.GetComponent<UILabel>().text = getPrice(potID, msystem.LoadUserData()[(potID+2)], true)[1].ToString();
				// In text 344, /c is replaced by the threshold value.
				pricecondiObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(344).Replace("/c", tempdic1[0]["value"]);
				#endregion
			}
			// Resizes the lock icon to whichever sprite either branch chose.
			lockiconObj.GetComponent<UISprite>().MakePixelPerfect();
			#region [ 레벨업 문구 ]
			// Text 89 names the next level, the current level plus one, and fills /at as the title
			// does.
			msg_obj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(89).Replace("/lv", (msystem.LoadUserData()[(potID+2)] + 1).ToString()).Replace("/at", msystem.TextLoad(potID));
			#endregion
		}
		else
		{
			#region [ 모든 곤충 다 획득 ]
			msg_obj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(90);
			upgradePanelObj.SetActiveRecursively(false);
			completeObj.SetActiveRecursively(true);
			#endregion
		}

		#region [ 유저가 화분에 맞는 레벨 곤충 가지고있는 지 보여주는 리스트]
		// Collects the flowerInfo rows whose pot column matches this pot; the loop below reads
		// them as flowerlist_pot[i] from 0.
		Dictionary<int, Dictionary<string, string>> flowerlist_pot = OwlDataAssetManager.Instance.FindData("flowerInfo","pot", potID.ToString());

		tk2dSpriteCollectionData mand_col = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;

		for(int i=0;i<mList.transform.childCount;i++)
		{
			// Example: with 6 child slots and 4 flowers, slots 0 to 3 get icons and slots 4 and 5
			// are hidden.
			if(i < flowerlist_pot.Count)
			{
				mList.transform.GetChild(i).gameObject.SetActiveRecursively(true);
				mList.transform.GetChild(i).gameObject.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(mand_col, 0);

				// A flower whose pot_lv is above the pot's level gets icon_lock. Otherwise it gets
				// icon_enable if LoadBookData for its rare and mid is above 0, else icon_disable.
				string sprite_name = string.Empty;
				//보유중/미보유중, 획등불가능/ 화분레벨 보유중/미보유중

				if(System.Convert.ToInt32(flowerlist_pot[i]["pot_lv"])  <= msystem.LoadUserData()[potID+2])
				{
					if(msystem.LoadBookData(System.Convert.ToInt32(flowerlist_pot[i]["rare"]), System.Convert.ToInt32(flowerlist_pot[i]["mid"])) > 0)
						sprite_name = flowerlist_pot[i]["icon_enable"];
					else
						sprite_name = flowerlist_pot[i]["icon_disable"];
				}else
				{
					sprite_name = flowerlist_pot[i]["icon_lock"];
				}
				mList.transform.GetChild(i).gameObject.GetComponent<tk2dBaseSprite>().spriteId = mList.transform.GetChild(i).gameObject.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(sprite_name);
			}
			else
			{
				mList.transform.GetChild(i).gameObject.SetActiveRecursively(false);
			}
		}
		// Asks the grid to lay out again after children were shown or hidden.
		mList.GetComponent<UIGrid>().repositionNow = true;

		#endregion


		this.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
	}


	void closeWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Returns the price array stored under the key from getkey; nowbuy selects the _star keys.
	/// </summary>
	public int[] getPrice(int _potID, int pot_open, bool nowbuy){
		return msystem.GetPriceData(getkey(_potID, pot_open, nowbuy));
	}

	/// <summary>
	/// Builds the setting key from pot and level: pot 2 at level 3 gives pot2_up_lv3, or
	/// pot2_up_lv3_star when nowbuy is true. Only pots 1 to 4 at levels 1 to 4 are mapped; anything
	/// else returns the initial empty string.
	/// </summary>
	string getkey(int _potID, int pot_open, bool nowbuy){
		string resultstr = string.Empty;
		if(!nowbuy)
		{
			if(_potID ==1)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot1_up_lv1";
					break;
				case 2:
					resultstr = "pot1_up_lv2";
					break;
				case 3:
					resultstr = "pot1_up_lv3";
					break;
				case 4:
					resultstr = "pot1_up_lv4";
					break;
				}
			}
			else if(_potID ==2)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot2_up_lv1";
					break;
				case 2:
					resultstr = "pot2_up_lv2";
					break;
				case 3:
					resultstr = "pot2_up_lv3";
					break;
				case 4:
					resultstr = "pot2_up_lv4";
					break;
				}
			}
			else if(_potID ==3)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot3_up_lv1";
					break;
				case 2:
					resultstr = "pot3_up_lv2";
					break;
				case 3:
					resultstr = "pot3_up_lv3";
					break;
				case 4:
					resultstr = "pot3_up_lv4";
					break;
				}
			}
			else if(_potID ==4)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot4_up_lv1";
					break;
				case 2:
					resultstr = "pot4_up_lv2";
					break;
				case 3:
					resultstr = "pot4_up_lv3";
					break;
				case 4:
					resultstr = "pot4_up_lv4";
					break;
				}
			}
		}else if(nowbuy)
		{
			if(_potID ==1)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot1_up_lv1_star";
					break;
				case 2:
					resultstr = "pot1_up_lv2_star";
					break;
				case 3:
					resultstr = "pot1_up_lv3_star";
					break;
				case 4:
					resultstr = "pot1_up_lv4_star";
					break;
				}
			}
			else if(_potID ==2)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot2_up_lv1_star";
					break;
				case 2:
					resultstr = "pot2_up_lv2_star";
					break;
				case 3:
					resultstr = "pot2_up_lv3_star";
					break;
				case 4:
					resultstr = "pot2_up_lv4_star";
					break;
				}
			}
			else if(_potID ==3)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot3_up_lv1_star";
					break;
				case 2:
					resultstr = "pot3_up_lv2_star";
					break;
				case 3:
					resultstr = "pot3_up_lv3_star";
					break;
				case 4:
					resultstr = "pot3_up_lv4_star";
					break;
				}
			}
			else if(_potID ==4)
			{
				switch(pot_open)
				{
				case 1:
					resultstr = "pot4_up_lv1_star";
					break;
				case 2:
					resultstr = "pot4_up_lv2_star";
					break;
				case 3:
					resultstr = "pot4_up_lv3_star";
					break;
				case 4:
					resultstr = "pot4_up_lv4_star";
					break;
				}
			}
		}
		return resultstr;
	}


	void PotUpgradeNowConfirm(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// Only plays a sound and fires showWin on confirmWin; it sends nothing to the server.
		confirmWin.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
	}


	void PotUpgradeNowBtn(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		// The price type doubles as the user data slot, so type 2 with price 50 compares user[2]
		// against 50. A short balance sends the player to the shop for that currency.
		if( msystem.LoadUserData()[getPrice(potID, msystem.LoadUserData()[(potID+2)], true)[0]] >= getPrice(potID, msystem.LoadUserData()[(potID+2)], true)[1])
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			this.PotLevelUp(true);
		}else{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			GameObject.Find("main").GetComponent<ingame>().GoShop(getPrice(potID, msystem.LoadUserData()[(potID+2)], true)[0]);
		}
	}

	/// <summary>
	/// Runs the same check as PotUpgradeNowBtn but with the regular price key.
	/// </summary>
	void PotUpgradeBtn(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		if( msystem.LoadUserData()[getPrice(potID, msystem.LoadUserData()[(potID+2)], false)[0]] >= getPrice(potID, msystem.LoadUserData()[(potID+2)], false)[1])
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			this.PotLevelUp(false);
		}else{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			GameObject.Find("main").GetComponent<ingame>().GoShop(getPrice(potID, msystem.LoadUserData()[(potID+2)], false)[0]);
		}
	}

	/// <summary>
	/// type chooses the price keys in the same way nowbuy does in getPrice. The requested pod_level
	/// is the current level plus one, so a pot at level 2 asks for 3 and reports current_pod_level
	/// 2.
	/// </summary>
	public void PotLevelUp(bool type){
		string url = Memory.Instance.serverUrl + "ajax_UpgradePodLevel.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("pod_number", potID.ToString());
		parameters.Add("pod_level", (msystem.LoadUserData()[(potID+2)] + 1).ToString());

		if(getPrice(potID, msystem.LoadUserData()[(potID+2)], type)[0]==1)
		{
			parameters.Add("money", getPrice(potID, msystem.LoadUserData()[(potID+2)], type)[1].ToString());
			parameters.Add("star", "0");
		}else{
			// "money" is "0" in premium-currency upgrades, as in the buy window.
			parameters.Add("money", "0");
			parameters.Add("star", getPrice(potID, msystem.LoadUserData()[(potID+2)], type)[1].ToString());
		}
		parameters.Add("current_pod_level", msystem.LoadUserData()[(potID+2)].ToString());
		// Balances are read from saved user data at send time.
		parameters.Add("current_money", msystem.LoadUserData()[1].ToString());
		parameters.Add("current_star", msystem.LoadUserData()[2].ToString());
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<UpgradePodResult>(url, parameters, PotUpgradeComplete, Fail_Connection);
	}
	
	#region - sucess connection
	//서버 정보 갱신 
	
	private void PotUpgradeComplete(UpgradePodResult result)
	{
		// Same result handling as the buy window: 511 resyncs currency, 518 resyncs pot levels,
		// and other codes hide the indicator and show alert 38.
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
	/// Refetches currency after a currency sync result, as the purchase window does.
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
		// Overwrites slots 1, 2 and 8 with the server's money, star and heart and saves them. It
		// then shows alert 339 and refreshes the user data display.
		int[] user = msystem.LoadUserData();
		user[1] = result.money;
		user[2] = result.star;
		user[8] = result.heart;
		msystem.SaveUserData(user);
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
	}

	void GetPotLevelData(){
		string url = Memory.Instance.serverUrl + "ajax_GetPodLevel.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_key", Memory.Instance.userkey);
		parameters.Add("uuid", Memory.Instance.uuid);
		this.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetPodLevelResult>(url, parameters, GetPotLevelResult, Fail_Connection);
	}

	private void GetPotLevelResult(GetPodLevelResult result)
	{
		// Slots 3 to 6 take pod_1 to pod_4, matching the potID + 2 reads above; this window's
		// labels are not redrawn here.
		int[] user = msystem.LoadUserData();
		user[3] = result.pod_1;
		user[4] = result.pod_2;
		user[5] = result.pod_3;
		user[6] = result.pod_4;
		msystem.SaveUserData(user);
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
	}
	
	#endregion
	
	
	#region fail connection
	/// <summary>
	/// Both the failure code and the message are ignored; the indicator is hidden and alert 38 is
	/// shown.
	/// </summary>
	private void Fail_Connection(int result, string msg)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	#endregion
}
