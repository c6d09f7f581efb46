/*
 * Shows a purchase window for one install item and sends the purchase to the server. ShowWindow
 * must run first, since it caches the ingame component and the item's data row that every later
 * step reads. BuyInstallItem checks the balance for the row's price type, then AddNewCoolTime
 * posts the purchase, and the accept handler applies the returned balances and cool time.
 */
using UnityEngine;


using System.Xml.Serialization;

using System.Collections.Generic;

public class ini_buywindow : MonoBehaviour {
	public string install_item_id;
	/// <summary>
	/// Only row 0 is read, and an empty lookup makes each [0] access throw.
	/// </summary>
	Dictionary<int,Dictionary<string,string>> getIniItemDB = new Dictionary<int, Dictionary<string, string>>();
	ingame _main;
	
	public GameObject select_object;
	public GameObject Object_discript;  //구입유물상세메시지
	public GameObject Buy_price;
	public GameObject Buy_priceTypeIcon;
	int buy_price;
	
	public void ShowWindow(){
		_main = GameObject.Find("main").gameObject.GetComponent<ingame>();
		
		getIniItemDB =  OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("install_item_v2" , "id" , install_item_id);
		
		
		Object_discript.GetComponent<UISysFontLabel>().Text = getIniItemDB[0]["discript"].Replace("/n", System.Environment.NewLine);
		
		// The price comes from the price_id column, parsed for the balance check and shown
		// unparsed on the label.
		buy_price = OwlCodeExtensions.OwlStringExtensions.ToInt(getIniItemDB[0]["price_id"]);
		Buy_price.GetComponent<UILabel>().text = getIniItemDB[0]["price_id"];
		if(getIniItemDB[0]["price_type"] == "1")Buy_priceTypeIcon.GetComponent<UISprite>().spriteName = "UI_coin_so";
		else Buy_priceTypeIcon.GetComponent<UISprite>().spriteName = "UI_eru_so";
		
		GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
	}
	
	/// 창닫기
	void CloseWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(gameObject);
	}
	void BuyInstallItem(){
		// price_type is also the index into the user data, so "1" reads index 1, the same index
		// the accept handler updates with money.
		int myMoneyStar = msystem.LoadUserData()[OwlCodeExtensions.OwlStringExtensions.ToInt(getIniItemDB[0]["price_type"])]; 
		Debug.Log(myMoneyStar+ " / " +buy_price ) ;
		
		if( myMoneyStar >= buy_price ){
			_main.ShowConnectionSever();
			AddNewCoolTime();
		}else{
			
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			if(getIniItemDB[0]["price_type"] == "1")_main.Alert(7,null);					//when you buy an item, if money low  == 7     / money low  == 8
			else                                    _main.Alert(8,null);
			
		}
	}
	
	void AddNewCoolTime()
	{
		string request_url;
		request_url = Memory.Instance.serverUrl + "ajax_AddNewCoolTime.aspx";
		
		Dictionary<string,string> data = new Dictionary<string, string>();
		data.Add("user_key",Memory.Instance.userkey);
		data.Add("uuid",Memory.Instance.uuid);
		data.Add("id",getIniItemDB[0]["cooltimeid"] );
		data.Add("item_id",getIniItemDB[0]["id"] );
		if(getIniItemDB[0]["price_type"] == "1")
		{
			// Only the field that matches the price type carries the price; e.g. price_type "1"
			// with price 300 sends star "0" and money "300".
			data.Add("star","0");
			data.Add("money",buy_price.ToString() );
		}else{
			data.Add("star",buy_price.ToString() );
			data.Add("money","0");
		}
		
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<AddNewCoolTimeResult>(request_url,data,	AddNewCoolTimeAccept, Fail_AddNewCoolTime);
	}
	
	void Fail_AddNewCoolTime(int result, string msg) {
		_main.HideConnectionSever();
		_main.Alert(38,null);
	}
	
	
	void AddNewCoolTimeAccept(AddNewCoolTimeResult result) {
		
		_main.HideConnectionSever();
		if(result.is_success == true){
			
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
			
			_main.ChangeUserData(result.money,false,1,false);
			_main.ChangeUserData(result.star,false,2,false);
			
			
			msystem.SetCoolTime(result.id,result.item_id.ToString());
			// regen_time times 60 as a string; e.g. 5 gives "300".
			string remain = (OwlCodeExtensions.OwlStringExtensions.ToInt(getIniItemDB[0]["regen_time"]) * 60).ToString();
			msystem.SaveCoolTimeFromServer(result.id,result.endtime.ToString(),remain,result.item_id.ToString());
			
			
			_main.Alert(78,null);		//wish granted, remove  == 78
			Destroy(gameObject);
		}
		// Runs whether or not is_success is true; Destroy is deferred to the end of the frame, so
		// select_object can still be reached here.
		select_object.GetComponent<main_heartLight>().SetInstallItem();
	}
	
	
	
}
