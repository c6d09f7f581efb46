/*
 * Answers a PlayMakerFSM that moves a tappable bug. The FSM calls in, and this script picks random
 * positions and fires "next", "hide" or "back". BugType 1 is placed only on some calls and may
 * leave the screen, while BugType 0 is always placed when the scene is main. Tapping a shown bug
 * spawns a coin icon carrying the reward and posts the reward to the server. The server's reply
 * then updates the user's money and stars.
 */
using System.Collections.Generic;
using UnityEngine;

public class bug_ladybug : MonoBehaviour {
	public int BugType;
	public GameObject die_particle;
	public GameObject gen_particle;
	public GameObject icon_coin;
	public GameObject icon_eru;
	
	int genSpider;
	bool showSpider;
	bool setRandom;
	int getcoin;
	int gettype = 1;

	void SetPos () {
		// Camera 축소 등으로 의도하지 않은 포지션 조정 시
		if (Memory.Instance.toScene == "main") {
			if (BugType == 1) { // 1이면 무당벌레
				// Integer Random.Range excludes the upper bound, so this passes for 1..19 out of
				// 1..99, about 19% of calls.
				if (Random.Range (1, 100) < 20) {
					GetPos ();
				} else {
					GetComponent<PlayMakerFSM> ().Fsm.Event ("back");
				}
			} else if (BugType == 0) {
				GetPos ();
			}
		} else {
			GetComponent<PlayMakerFSM> ().Fsm.Event ("back");
		}
	}
	
	void GetPos () {
		// Positions are whole numbers, x 50..589 and y 200..799, converted to float for the FSM.
		GetComponent<PlayMakerFSM> ().Fsm.Variables.GetFsmFloat ("pos_x").Value = System.Convert.ToSingle (Random.Range (50, 590));
		GetComponent<PlayMakerFSM> ().Fsm.Variables.GetFsmFloat ("pos_y").Value = System.Convert.ToSingle (Random.Range (200, 800));
		
		GetMovePos();
		GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
	void GetMovePos () {
		float setX = System.Convert.ToSingle(Random.Range(50, 590));
		float setY = System.Convert.ToSingle(Random.Range(200, 800));
		
		Vector3 movePos = new Vector3(setX, setY, -100);
		GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmVector3("pos_f").Value = movePos;
	}
	void SetMovePos () {
		GetMovePos();
		// Only BugType 1 can leave. On 49 of 99 rolls its target becomes (-120, 200), left of the
		// random range, and "hide" fires.
		if ((Random.Range(1,100) < 50) && BugType == 1) {
			MoveOutPos();
			GetComponent<PlayMakerFSM>().Fsm.Event("hide");
		} else {
			GetComponent<PlayMakerFSM>().Fsm.Event("next");
		}
	}
	void MoveOutPos () {
		Vector3 movePos = new Vector3(-120, 200, -100);
		GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmVector3("pos_f").Value = movePos;
	}
	
	
	void touchSpider () {
		if (showSpider) {
			showSpider = false;
			Instantiate(die_particle, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);	
			
			if (BugType == 1) {
				getcoin = 5;
				gettype = 1;
				// Only BugType 1 or 0 set a reward; any other value keeps the previous getcoin and
				// gettype.
				msystem.SaveTutoData(102,1);
			}
			else if (BugType == 0) {
				getcoin = 1;
				gettype = 1;
				msystem.SaveTutoData(101,1);
			}
			
			GameObject newCoin = (GameObject)Instantiate(icon_coin, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
			
			coin_touch script = newCoin.GetComponent<coin_touch>();
			script.type = gettype;
			script.getcoin = getcoin;
			
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SpiderDie(BugType, gettype-1);
			HideSpider();
			
			SaveCoins();
		}
	}
	
	void SaveCoins () {
		string url = Memory.Instance.serverUrl + "ajax_IncShortEvent.aspx";
		
		Dictionary<string, string> Items = new Dictionary<string, string>();
		
		Items.Add("user_key", Memory.Instance.userkey);
		Items.Add("uuid", Memory.Instance.uuid);
		
		// touchSpider sets gettype to 1 in both branches, so money carries getcoin (e.g. 5 for
		// BugType 1) and star stays "0".
		if (gettype == 1) {
			Items.Add("star", "0");
			Items.Add("money", getcoin.ToString());
		}
		else if (gettype == 2) {
			Items.Add("star", getcoin.ToString());
			Items.Add("money", "0");
		}
		
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<IncShortEventResult>(url, Items, SaveCoinComplete, Fail_SaveCoin);
	}
	void Fail_SaveCoin (int result, string msg) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	void SaveCoinComplete (IncShortEventResult result) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, true, 1, false);
		GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, true, 2, false);
	}	
	
	void ShowSpider () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SpiderGen(BugType);
		Instantiate(gen_particle, new Vector3(transform.position.x, transform.position.y, transform.position.z-10), Quaternion.identity);
		showSpider = true;
	}
	
	void HideSpider() {
		GetComponent<PlayMakerFSM>().Fsm.Event("hide");
	}
}
