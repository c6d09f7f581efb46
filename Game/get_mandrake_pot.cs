/*
 * A popup that lets the player get a type-0 mandrake they do not yet own, paid in the currency
 * kept at index 2 of the user data, for a price read from the "setting" table. ShowWin counts the
 * missing mandrakes, reads the price into get_price, and shows either the get button with its
 * price or msg_obj2. bbopki_start checks that balance before MandrakeBBOPKI picks a mandrake id
 * and posts the purchase to the server. GetMandrakeBBOPKI then either applies the result and calls
 * ShowWin again, or alerts and destroys the popup. ShowWin must run before bbopki_start, since
 * get_price is zero until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class get_mandrake_pot : MonoBehaviour {
	public GameObject price_icon;
	public GameObject price_value;
	public GameObject nohave_cnt;
	public GameObject get_button;
	public GameObject msg_obj2;
	public GameObject Get_Fx;
	/// <summary>
	/// Set only by ShowWin; both the balance check and the "use_star" request field read it.
	/// </summary>
	private int get_price;
	
	public void ShowWin () 
	{
		// Both outcomes are hidden first, so a repeat call after a purchase shows only the branch
		// that now applies.
		msg_obj2.SetActiveRecursively(false);
		get_button.SetActiveRecursively(false);

		int[] nohave = msystem.GetTypeMandrakeCount(0);
		// The missing count is the second entry minus the first; for example, a result of [9,12]
		// gives 3, which replaces "/c" in text 368.
		int nohave_cnt_2 = nohave[1] - nohave[0];
		nohave_cnt.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(368).Replace("/c",nohave_cnt_2.ToString());
		
		get_price = OwlDataAssetManager.Instance.FindData("setting","name","bbopki_mandrake")[0]["value"].ToInt();
		
		// The button appears only when something is still missing and the price is positive; a
		// zero or missing price setting falls to the message instead.
		if(nohave_cnt_2 > 0 &&  get_price > 0)
		{
			get_button.SetActiveRecursively(true);
			price_value.GetComponent<UILabel>().text = get_price.ToString();
		}
		
		else
		{
			msg_obj2.SetActiveRecursively(true);
		}
			
	}
	
	void CloseWin () 
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(gameObject);
	}
	void bbopki_start () 
	{ 
		// Index 2 of the user data is the same balance sent below as "current_star", so the check
		// matches the currency charged.
		if(msystem.LoadUserData()[2] >= get_price)
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			GameObject.Find("main").GetComponent<ingame>().ShowConnectionSever();
			MandrakeBBOPKI();
		}
		else
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			// When the balance is too low, the shop opens at category 2 instead of sending a
			// request.
			GameObject.Find("main").GetComponent<ingame>().GoShop(2);
		}
	}
	void MandrakeBBOPKI()
	{
		int loadnohave = msystem.GetNohaveMandrake(0);
		// A zero id is treated as nothing left to get and goes through the same failure alert as a
		// network error.
		if(loadnohave == 0)
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			Fail_connect(0,"0");
		}
		else
		{	
			string url = Memory.Instance.serverUrl+"ajax_IncMandrakeForCurrency.aspx";
			var data = new Dictionary<string, string>();
		 	data.Add("uuid", Memory.Instance.uuid);
            data.Add("user_key", Memory.Instance.userkey);
            data.Add("mandrake_type",0.ToString());
            data.Add("mandrake_table_key",msystem.LoadBookTableKey(0,loadnohave).ToString());
			data.Add("mandrake_id",loadnohave.ToString());
			// Only the star price is charged; both current balances are sent alongside it.
			data.Add("use_money","0");
			data.Add("use_star",get_price.ToString());
			data.Add("current_money",msystem.LoadUserData()[1].ToString());
			data.Add("current_star",msystem.LoadUserData()[2].ToString());
        	GetComponent<HttpRequester_ForStructure>().Request_For_Structured<IncMandrakeCurrencyResult>(url,data,GetMandrakeBBOPKI,Fail_connect);		
		}
	}

	void Fail_connect(int result, string msg)
	{
		GameObject.Find("main").GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").GetComponent<ingame>().Alert(38,null);
	}
	
	void GetMandrakeBBOPKI(IncMandrakeCurrencyResult result)
	{
		if (result.result == (int)GlobalConsts.ErrorNumber.Success)
		{
			GameObject Skill_Fx_Complete = Instantiate(Get_Fx, new Vector3(transform.position.x, transform.position.y, transform.position.z-50), Quaternion.identity) as GameObject;
			Skill_Fx_Complete.GetComponent<get_mandrake_fx>().StartMandFx(result.mandrake_id);
			
			msystem.SaveBookData(0,result.mandrake_id);
			// Balances are reduced by the amounts the server reports (index 1 money, index 2
			// stars), not by the local get_price.
			GameObject.Find("main").GetComponent<ingame>().ChangeUserData(result.use_money, false, 1,false);
			GameObject.Find("main").GetComponent<ingame>().ChangeUserData(result.use_star, false, 2,false);
			GameObject.Find("main").GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("bottom_UI").GetComponent<mainmenu_bottomUI>().ShowCount();
			// Recounting here hides the button once the last missing mandrake has been obtained.
			ShowWin();

		}
		
		else
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			Fail_connect(0,"0");	
			
			// A server-side refusal closes the popup, while a request failure through Fail_connect
			// alone leaves it open.
			Destroy(gameObject);
		}
	}
}
