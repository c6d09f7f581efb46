/*
 * Asks the server to shorten every growing flower's time by the rain amount and retries a failed
 * request. It then stores each returned flower's times, reloads its pot and plays the rain effect.
 * The connecting indicator on the main object stays up from the request until success or failure.
 * connect_count carries the failure count across retries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class main_reduceflowertime : MonoBehaviour {
	
	public int		potid	=	0;
	GameObject		rainFx;
	public GameObject[]	flowerObj	=	new GameObject[16];
	/// <summary>
	/// Failures since the last success; only RainTimeAccept resets it, so after the alert a later
	/// failure alerts at once without retrying.
	/// </summary>
	int				connect_count;
	
	void Start() {
		rainFx				=	GetComponent<ingame>().rainFx;
	}
	
	public void FlowerReduceTime() {
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
		string url	=	Memory.Instance.serverUrl + "ajax_ReduceTime_v2.aspx";
		
		Dictionary<string, string> parameters	=	new Dictionary<string, string>();
		
		parameters.Add( "user_key", Memory.Instance.userkey	);
		parameters.Add( "uuid", Memory.Instance.uuid );
		// Sent in seconds: a rainReduceTime of 5 goes out as 300.
		parameters.Add( "reduce_time", (Memory.Instance.rainReduceTime * 60).ToString() );
		parameters.Add( "type", "4" );
		
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ReduceTimeResult>(url, parameters, RainTimeAccept, Fail_FlowerReduceTime);
	}
	
	void Fail_FlowerReduceTime(int result, string message) {
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		++connect_count;
		// Five requests in all, the first plus four retries; the fifth failure shows alert 38
		// instead.
		if(connect_count < 5) {
			FlowerReduceTime();
		} else {
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
		}
	}
	
	public void RainTimeAccept(ReduceTimeResult result) {
		connect_count = 0;
		for(int i=0; i<result.flowerDatas.Count; i++) {
			string	pod_key				=	result.flowerDatas[i].pod_key.ToString();
			string	pod_id				=	result.flowerDatas[i].podid.ToString();
			int		mandrakeid			=	result.flowerDatas[i].mandrakeid;
			int		rare				=	result.flowerDatas[i].rare;
			int		seedtype			=	result.flowerDatas[i].seedtype;
			int		endtime				=	result.flowerDatas[i].endtime_scalar;
			string	endtime_origin		=	result.flowerDatas[i].endtime_scalar_origin.ToString();
			int		resttime			=	result.flowerDatas[i].resttime;
			
			// The start is now minus resttime seconds, e.g. 120 gives two minutes ago; ToString
			// formats it in the current culture.
			DateTime basedate			=	System.DateTime.Now.AddSeconds(resttime * -1);
			
			msystem.ChangeFlowerTime(pod_key, pod_id, basedate.ToString(), endtime, mandrakeid, rare, seedtype, endtime_origin);
			// Pod ids start at 1: podid 1 reloads flowerObj[0], so ids must lie between 1 and 16.
			flowerObj[System.Convert.ToInt32(pod_id)-1].GetComponent<flower>().LoadFlower();
		}
		RainFx();
	}
	
	
	/// <summary>
	/// Runs once after all pots are updated, even when no flowers came back.
	/// </summary>
	void RainFx() {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().FlowerCompleteSE ();
		Instantiate(rainFx, new Vector3(320, 900, -80), Quaternion.identity);
	}
}
