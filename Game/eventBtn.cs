/*
 * Handles a tap on a story entry. It first checks locally that the user holds enough of the
 * currency the event costs, then either asks the server to buy the story or opens the shop for
 * that currency. The event's type and id are written to Memory.Instance before the request. The
 * reply handler, the story-data resync and the eventScene spawned on success read them from there,
 * not from this component. A successful reply records the event, spawns the story scene and
 * applies the currency changes. Two server codes trigger a currency or story-progress resync
 * instead, and any other code or a connection failure shows an alert.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

public class eventBtn : MonoBehaviour {

	/// <summary>
	/// Together with eID, selects the event row read by msystem.LoadEventData; both are copied to
	/// Memory.Instance when a purchase starts.
	/// </summary>
	public int eType;
	public int eID;

	GameObject StoryLoading;

	ingame _main;
	private static Dictionary<string, int> bp;

	/// <summary>
	/// StoryShow relies on _main and StoryLoading cached here, so Start must have run, and the
	/// scene needs an object named "main" carrying ingame.
	/// </summary>
	void Start () {
		_main = GameObject.Find ("main").gameObject.GetComponent<ingame> ();
		StoryLoading = _main.StoryLoading;
	}

	void ShowEvent(){
		StoryShow ();
	}

	void StoryShow(){
		// use_type indexes the user data array and use_value is the cost: with use_type "2" and
		// use_value "30" the purchase proceeds when LoadUserData()[2] is 30 or more, otherwise the
		// shop opens for currency 2.
		Dictionary<string, string> evedata = msystem.LoadEventData (eType,eID);

		//	check have use value
		if (msystem.LoadUserData()[evedata["use_type"].ToInt()]>=evedata["use_value"].ToInt())
		{
			GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			ShowStoryData(evedata["use_type"],evedata["use_value"]);
		}
		else
		{
			GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
			_main.GoShop(evedata["use_type"].ToInt());
		}
	}

	/// <summary>
	/// Sends the local balances at indexes 1, 2 and 8 and the cost, and the server decides the
	/// outcome; only use_type "1", "2" or "8" adds the use_ fields, and any other type sends none
	/// of them.
	/// </summary>
	void ShowStoryData(string use_type, string use_value)
	{
		// Stored globally because ShowStoryPanel, GetStoryData and eventScene.StartStory read the
		// event from Memory.Instance rather than from this button.
		Memory.Instance.eventTypeGlobal = eType;
		Memory.Instance.eventIdGlobal = eID;

		string request_url = Memory.Instance.serverUrl + "ajax_BuyStory_v2.aspx";
		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields.Add ("user_key", Memory.Instance.userkey);
		fields.Add ("uuid", Memory.Instance.uuid);
		fields.Add ("story_group_idx", Memory.Instance.eventTypeGlobal.ToString ());
		fields.Add ("current_story", Memory.Instance.LoadEventData[Memory.Instance.eventTypeGlobal]);
		fields.Add ("current_money", msystem.LoadUserData()[1].ToString());
		fields.Add ("current_star", msystem.LoadUserData()[2].ToString());
		fields.Add ("current_heart", msystem.LoadUserData()[8].ToString());
		fields.Add ("story", msystem.SaveEventTemp(Memory.Instance.eventTypeGlobal,Memory.Instance.eventIdGlobal));
		switch(use_type)
		{
		case "1":
			fields.Add ("use_money", use_value);
			fields.Add ("use_star", "0");
			fields.Add ("use_heart", "0");
			break;
		case "2":
			fields.Add ("use_money", "0");
			fields.Add ("use_star", use_value);
			fields.Add ("use_heart", "0");
			break;
		case "8":
			fields.Add ("use_money", "0");
			fields.Add ("use_star", "0");
			fields.Add ("use_heart", use_value);
			break;
		}
		fields.Add ("reward_money", "0");
		fields.Add ("reward_star", "0");
		fields.Add ("reward_heart", "0");

		// Needs an HttpRequester_ForStructure on the same GameObject; a parsed reply goes to
		// ShowStoryPanel and a transport error to Fail_Connection.
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<BuyStoryResult_v2>(request_url, fields, ShowStoryPanel,Fail_Connection);
	}

	void Fail_Connection(int result, string msg){
		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever ();
		GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert (38, null);
	}

	void ShowStoryPanel(BuyStoryResult_v2 result){

		switch (result.result) {
		case (int)GlobalConsts.ErrorNumber.Success:
			GameObject.Find ("HeartGagePanel").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("back");
			Memory.Instance.revieweven="false";
			// The connection indicator stays up while the story scene loads its asset bundle;
			// eventScene.LoadStoryResource hides it.
			_main.ShowConnectionSever();

			// The event is saved before the scene is created, so eventScene's group-completion
			// check counts this story.
			msystem.SaveEvent(Memory.Instance.eventTypeGlobal,Memory.Instance.eventIdGlobal);
			GameObject StorySceneView = Instantiate(StoryLoading,new Vector3(800,0,-420),Quaternion.identity) as GameObject;
			StorySceneView.GetComponent<eventScene>().StartStory();

			// Amounts are signed: a negative one is passed with true, a positive one with false,
			// and zero changes nothing; for example use_star = -30 calls ChangeUserData(-30, true,
			// 2).
			if(result.use_money<0)
			{
				_main.ChangeUserData(result.use_money,true,1);
			}
			if(result.use_star<0)
			{
				_main.ChangeUserData(result.use_star,true,2);
			}
			if(result.use_heart<0)
			{
				_main.ChangeUserData(result.use_heart,true,8);
			}
			if(result.use_money>0)
			{
				_main.ChangeUserData(result.use_money,false,1);
			}
			if(result.use_star>0)
			{
				_main.ChangeUserData(result.use_star,false,2);
			}
			if(result.use_heart>0)
			{
				_main.ChangeUserData(result.use_heart,false,8);
			}
			
			// Expects a "StoryList(Clone)" object to exist at this point.
			Destroy(GameObject.Find("StoryList(Clone)").gameObject);

			break;
			
		// On both resync codes the story is not started; the local data is refreshed and the user
		// is alerted.
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY:
			GetUserData();
			break;
		
		case (int)GlobalConsts.ErrorNumber.NEED_SYNC_STORY: // need story data
			GetStoryData ();
			break;
		default:
			GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever ();
			GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert (38, null);
			break;
		}
	}

	void GetUserData(){
		
		string request_url = Memory.Instance.serverUrl + "ajax_GetCurrency.aspx";
		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields.Add ("user_key", Memory.Instance.userkey);
		fields.Add ("uuid", Memory.Instance.uuid);
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetCurrencyResult>(request_url, fields, GetUserDataResult,Fail_Connection);
	}
	
	/// <summary>
	/// Only indexes 1, 2 and 8 are overwritten with the server values; the rest of the array is
	/// saved back as loaded.
	/// </summary>
	void GetUserDataResult(GetCurrencyResult result){

		int[] userdata = msystem.LoadUserData ();
		userdata[1]=result.money;
		userdata[2]=result.star;
		userdata[8]=result.heart;
		msystem.SaveUserData (userdata);
		
		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever ();
		GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert (339, null);
		GameObject.Find ("main").gameObject.GetComponent<ingame>().ShowUserData();
	}

	void GetStoryData(){
		string request_url = Memory.Instance.serverUrl + "ajax_GetStoryValue.aspx";
		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields.Add ("user_key", Memory.Instance.userkey);
		fields.Add ("uuid", Memory.Instance.uuid);
		fields.Add ("story_group_idx",Memory.Instance.eventTypeGlobal.ToString ());
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetStoryResult>(request_url, fields, GetStoryDataResult,Fail_Connection);
	}
	
	/// <summary>
	/// Caches the progress for the group the reply names; ShowStoryData sends it as current_story
	/// on the next purchase.
	/// </summary>
	void GetStoryDataResult(GetStoryResult result){
		Memory.Instance.LoadEventData [(int)result.story_group_idx] = result.story;

		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever ();
		GameObject.Find ("main").gameObject.GetComponent<ingame>().Alert (339, null);
	}
}
