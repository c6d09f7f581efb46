/*
 * Plants a seed in the flower slot flower_id, paid either with currency (type 0) or by using up a
 * seed item (type 1). SetSeedFlower picks a mandrake and rarity on the client and posts them, with
 * the slot's current state, to the matching endpoint. On success both paths call SaveUserData,
 * which stores the new end time locally, signals the seed list FSM and hides the overlay shown by
 * the public entry points.
 */
using UnityEngine;
using System.Collections.Generic;

public class flower_seed : MonoBehaviour {
	
	public int flower_id;
	public string pot_key;
	
	GameObject connectObj;
	int[] setMandrake;
	/// <summary>
	/// setMandrake[0] and [1] feed the random pick, [2] is sent as endtime_scalar, [3] is the
	/// currency type and [4] the price. getmandinfo[0] is the picked mandrake id and [1] its
	/// rarity.
	/// </summary>
	int[] getmandinfo;
	
	public void SeedFlowerBuy(int seeditemid) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		SetSeedFlower(seeditemid,0);
	}
	
	public void SeedFlowerItem(int seeditemid) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		SetSeedFlower(seeditemid,1);
	}
	
	public void SetSeedFlower(int seeditemid,int type) {
		setMandrake = msystem.SeedGetMandrake(seeditemid);
		// The pick is made on the client, so each call may choose differently. The server receives
		// it as mandrake_id and rare.
		getmandinfo = msystem.SetRandomMandrakeSeed(setMandrake[0],setMandrake[1]);
		
		if(type == 0) { //buy
		
			string url = Memory.Instance.serverUrl + "ajax_ChangeSeedForCurrency.aspx";
			Dictionary<string, string> postVars = new Dictionary<string, string>();
			
			postVars.Add("user_key",Memory.Instance.userkey);
	        postVars.Add("uuid",Memory.Instance.uuid);
			// The slot's stored record supplies pod_key from [0], current_mandrake_id from [3] and
			// current_seed_type from [5].
			postVars.Add("pod_key", msystem.LoadFlowerTime(flower_id.ToString())[0].ToString());
			postVars.Add("mandrake_id",getmandinfo[0].ToString());
			postVars.Add("endtime_scalar",setMandrake[2].ToString());
			postVars.Add("rare",getmandinfo[1].ToString());
			postVars.Add("seed_type","2");
			
			// Currency type 1 sends the price as money; any other type sends it as star.
			if(setMandrake[3] == 1){ //money
				postVars.Add("money",setMandrake[4].ToString());
				postVars.Add("star","0");
			}else{ //star
				postVars.Add("money","0");
				postVars.Add("star",setMandrake[4].ToString());
			}
			
			//userData
	        postVars.Add("current_seed_type", msystem.LoadFlowerTime(flower_id.ToString())[5].ToString());
	        postVars.Add("current_money", msystem.LoadUserData()[1].ToString());
	        postVars.Add("current_star", msystem.LoadUserData()[2].ToString());
	        postVars.Add("current_mandrake_id", msystem.LoadFlowerTime(flower_id.ToString())[3].ToString());
	
			
			GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ChangeSeedForCurrencyResult>(url,postVars,SeedFlowerCompleteBuy,Fail_Connection);
		
		}else{ //item
		
		string url = Memory.Instance.serverUrl + "ajax_ChangeSeedForItem.aspx";
		Dictionary<string, string> postVars = new Dictionary<string, string>();
		
		postVars.Add("user_key",Memory.Instance.userkey);
        postVars.Add("uuid",Memory.Instance.uuid);
		postVars.Add("pod_key", msystem.LoadFlowerTime(flower_id.ToString())[0].ToString());
		postVars.Add("mandrake_id",getmandinfo[0].ToString());
		postVars.Add("endtime_scalar",setMandrake[2].ToString());
		postVars.Add("rare",getmandinfo[1].ToString());
		postVars.Add("seed_type","2");
		
		postVars.Add("item_id",seeditemid.ToString());
		// Item seeding sends the item's table key and locally held count instead of balances.
		postVars.Add("item_table_key",Memory.Instance.LoadShopItem.GetTableKey(seeditemid).ToString());
		
		postVars.Add("current_seed_type", msystem.LoadFlowerTime(flower_id.ToString())[5].ToString());
		postVars.Add("current_item_count", Memory.Instance.LoadShopItem.Get(seeditemid).ToString());
		postVars.Add("current_mandrake_id", msystem.LoadFlowerTime(flower_id.ToString())[3].ToString());
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ChangeSeedForItemResult>(url,postVars,SeedFlowerCompleteItem,Fail_Connection);
		
		}
	}
	
	
	void Fail_Connection(int result, string message) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	
	void SeedFlowerCompleteBuy(ChangeSeedForCurrencyResult result) {
		if(result.result == (int)GlobalConsts.ErrorNumber.Success){
		
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, false, 1, false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, false, 2, false);
			
			SaveUserData(result.pod_key,result.endtime_scalar,result.mandrake_id,result.rare,result.seed_type);
		}else{
			// A non-success result reuses the failure path; Fail_Connection does not read these
			// arguments.
			Fail_Connection(999,"error");
		}
	}
	
	void SeedFlowerCompleteItem(ChangeSeedForItemResult result) {
		if(result.result == (int)GlobalConsts.ErrorNumber.Success){
			
			// Item seeding updates the local item stock for the returned item_id and leaves
			// balances untouched.
			msystem.SetShopItem(result.item_id , false , 1);
			SaveUserData(result.pod_key,result.endtime_scalar,result.mandrake_id,result.rare,result.seed_type);
		}else{
			Fail_Connection(999,"error");
		}
	}
	
	public void SaveUserData(long potkey,int endtime,int mid,int mrare,int mtype){
		// End time is now plus endtime seconds, e.g. endtime 3600 at 10:00 stores 11:00, written
		// as a DateTime string.
		System.DateTime nextTime = System.DateTime.Now.AddSeconds(endtime);
		msystem.SaveFlowerTime(pot_key.ToString(),flower_id.ToString(),nextTime.ToString(),mid,mrare,mtype,endtime.ToString());
			
		// Requires an object named seedList(Clone) in the scene to receive seedcomplete.
		GameObject.Find("seedList(Clone)").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("seedcomplete");
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
	}
	
	
}
