/*
 * Rolls for a rare wild mandrake, registers it with the server, and opens or closes the wild
 * panel. StartWildMandrake turns the player's mandrake count into a chance out of 10000. On a hit,
 * it sets flags in the shared Memory singleton and drives the effect panel through PlayMaker
 * events. AddWildMandrake then picks a seed from data-asset tables, reads its settings and
 * bonuses, and posts them. ResultWildMandrake or Fail_AddWildMandrake handles the reply.
 * wild_MandrakeData_1["state"] in Memory decides whether the wild button stays hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OwlCodeExtensions;

public class wild_main : MonoBehaviour
{
	public GameObject wildPanel;
	public GameObject wildFxPanel;
	public GameObject wild_btn;
	
	/// <summary>
	/// Instance created by ShowWildPanel and torn down by DestroyPanel.
	/// </summary>
	GameObject wPanel;
	/// <summary>
	/// Counts failed add requests in a row; it is reset to 0 only on a server reply.
	/// </summary>
	int connect_count;

	void Start(){
		ShowNewIcon();
	}

	public void ShowNewIcon(){
		// The button is hidden while the state is "0" or "1"; any other state leaves it as it is.
		if(Memory.Instance.wild_MandrakeData_1["state"]=="0" || Memory.Instance.wild_MandrakeData_1["state"]=="1"){
			wild_btn.GetComponent<PlayMakerFSM>().Fsm.Event("hide");
		}
	}

	public void StartWildMandrake(){
		// checkWildMandrake stops a second roll once a wild mandrake has been found.
		if(!Memory.Instance.checkWildMandrake && Memory.Instance.wild_MandrakeData_1["state"]=="1"){
					int w_result=WildGetProbValue();
					// Range with int bounds excludes the max, so this gives 1 to 10000; a w_result
					// of 2500 therefore hits 25% of the time.
					int s_result=UnityEngine.Random.Range(1,10001);
					if(w_result>=s_result)
					{
						GetComponent<PlayMakerFSM>().Fsm.Event("wildget");
						Memory.Instance.checkWildMandrake=true;
						Memory.Instance.newWildMandrake=true;
						SetNewWildMandrake();
					}
		}
	}
	
	private void ResetWildMandrake(){
		Memory.Instance.checkWildMandrake=false;
	}

	/// <summary>
	/// Returns a chance out of 10000 chosen by bands of 20 mandrakes; a count of 0 or above 100
	/// falls to month_event_prob6.
	/// </summary>
	private int WildGetProbValue(){
		int count=msystem.GetAllMandrakeCount();
	
		int result=0;
		if(count>0 && count<=20){
			result=Memory.Instance.month_event_prob1;
		}else if(count>20 && count<=40){
			result=Memory.Instance.month_event_prob2;
		}else if(count>40 && count<=60){
			result=Memory.Instance.month_event_prob3;
		}else if(count>60 && count<=80){
			result=Memory.Instance.month_event_prob4;
		}else if(count>80 && count<=100){
			result=Memory.Instance.month_event_prob5;
		}else{
			result=Memory.Instance.month_event_prob6;
		}
		
		return result;
	}
	
	public void ShowWildPanel(){
		wild_btn.GetComponent<PlayMakerFSM>().Fsm.Event("stop_ani");
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		wPanel=Instantiate(wildPanel,new Vector3(-800f,0f,-200f),Quaternion.identity) as GameObject;
		wPanel.GetComponent<wild_panel>().StartWild();
	}

	public void DestroyPanel(){
		if(wPanel!=null){
			ShowNewIcon();
			GameObject.Find("wild_banner").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Close");
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().MainBGM(0);
			// Assets are unloaded while the panel still exists, before Destroy removes it.
			wPanel.GetComponent<wild_panel>().UnloadAssets();
			Destroy(wPanel);					
		}
	}
	
	private void SetNewWildMandrake(){
		wildFxPanel.SetActiveRecursively(true);
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
		wildFxPanel.GetComponent<PlayMakerFSM>().Fsm.Event("start");
	}
	
	private void MoveSound(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().FlowerCompleteSE();
	}
	
	private void closeFx(){
		wildFxPanel.GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
	
	private void MoveWildScene(){
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		AddWildMandrake();
	}
	
	
	private void AddWildMandrake(){
		string select_seedid=GetMonthSeedId();
		// This call also sets month_bonus_enable, so it must run before the bonus check below
		// reads that value.
		string[] data=GetMonthSeedData(select_seedid);

		string URI = Memory.Instance.serverUrl + "ajax_AddWildFlower.aspx";
		Dictionary<string,string> Parameters = new Dictionary<string,string>();
		Parameters.Add("uuid",Memory.Instance.uuid);
		Parameters.Add("user_key",Memory.Instance.userkey);
		Parameters.Add("wild_flower_key",Memory.Instance.wild_MandrakeData_1["key"]);
		Parameters.Add("seed_id",select_seedid);
		Parameters.Add("slot","1");
		Parameters.Add("next_start","0");
		Parameters.Add("expire",data[1]);

		if(Memory.Instance.month_bonus_enable=="1"){
			// Type 0 gives the bonus from mandrake counts and type 1 the bonus from illustration
			// counts.
			Parameters.Add("bonus_from_mandrake",BonusHeart(0,select_seedid).ToString());
			Parameters.Add("bonus_from_illust",BonusHeart(1,select_seedid).ToString());
		}else{
			Parameters.Add("bonus_from_mandrake","0");
			Parameters.Add("bonus_from_illust","0");			
		}
		
		Parameters.Add("min_gauge",data[2]);
		Parameters.Add("max_gauge",data[3]);
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<RequestAddWildFlowerResult>(URI, Parameters, ResultWildMandrake, Fail_AddWildMandrake);		
	}
	
	private void Fail_AddWildMandrake(int result, string msg)
	{
		// The first failure makes this 1, so the request is retried after failures 1 to 4 and
		// abandoned on the fifth.
		++connect_count;
		if(connect_count<5){
			AddWildMandrake();
		}else{
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			wildFxPanel.SetActiveRecursively(false);
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
		}
	}
	
	private void ResultWildMandrake(RequestAddWildFlowerResult wildresult)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		connect_count=0;
		if(wildresult.added){
			Memory.Instance.wild_MandrakeData_1["state"]=wildresult.wild_flower.state.ToString();
			wildFxPanel.GetComponent<PlayMakerFSM>().Fsm.Event("set_ok");
			// On success only the "bg" child is hidden; the effect panel itself stays active.
			wildFxPanel.transform.FindChild("bg").gameObject.SetActiveRecursively(false);
			wild_btn.GetComponent<PlayMakerFSM>().Fsm.Event("showIcon");
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().WildMandrakeFindSE();
		}else{
			wildFxPanel.SetActiveRecursively(false);
		}
	}





	/// <summary>
	/// If LoadCoolTime(3) returns null, id stays "0". Otherwise a still-running cooldown with a
	/// nonzero data[3] uses that entry's seed group. When nowWildMandrakeId is set, that group is
	/// used with a chance of 4999 in 10000 instead.
	/// </summary>
	private string GetMonthSeedId(){
		string id="0";
		if(msystem.LoadCoolTime(3)!=null){
			string[] data=msystem.LoadCoolTime(3);
			TimeSpan Remain_Time = DateTime.Parse(data[2]) - DateTime.Now;
			if(Remain_Time.TotalSeconds>0 && data[3]!="0"){
				if(Memory.Instance.nowWildMandrakeId==0){
					id=OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seeditem", "seed_id", data[3]);
				}else{
					if(UnityEngine.Random.Range(0,10000)>5000){
						id=OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seeditem", "seed_id", data[3]);
					}else{
						id=Memory.Instance.nowWildMandrakeId.ToString();
					}
				}
			}else{
				id=Memory.Instance.nowWildMandrakeId.ToString();
			}
		}


		Dictionary<int,Dictionary<string,string>> monthinfo=OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("month_event", "id",id);
		int total_prob=0;
		// Entries equal to "0" add nothing, so skipping them does not change the total.
		for(int i=1;i<=5;i++){
			if(monthinfo[0]["prob"+i]!="0"){
				total_prob+=monthinfo[0]["prob"+i].ToInt();
			}
		}
		int prob1=monthinfo[0]["prob1"].ToInt();
		int prob2=prob1+monthinfo[0]["prob2"].ToInt();
		int prob3=prob2+monthinfo[0]["prob3"].ToInt();
		int prob4=prob3+monthinfo[0]["prob4"].ToInt();
		int prob5=prob4+monthinfo[0]["prob5"].ToInt();
				
		// Weighted pick. For example, probs 50, 30, 20, 0, 0 give a total of 100 and running sums
		// of 50, 80 and 100. A rand of 65 lands in the second band, so "seed2" is returned.
		int rand=UnityEngine.Random.Range(1, total_prob+1);
		int result=0;
		if(0<rand && prob1>=rand){
			result=1;
		}else if(prob1<rand && prob2>=rand){
			result=2;
		}else if(prob2<rand && prob3>=rand){
			result=3;
		}else if(prob3<rand && prob4>=rand){
			result=4;
		}else if(prob4<rand && prob5>=rand){
			result=5;
		}

		Memory.Instance.month_kick_enable=monthinfo[0]["kick"];

		return monthinfo[0]["seed"+result];
	}

	private string[] GetMonthSeedData(string id){
		string[] data=new string[6];
		Dictionary<int,Dictionary<string,string>> monthinfo=OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("month_seed", "id",id);
		data[0]=monthinfo[0]["name"];
		// expire_time is multiplied by 60 and sent as the "expire" parameter.
		data[1]=(monthinfo[0]["expire_time"].ToInt()*60).ToString();
		data[2]=monthinfo[0]["min_heart"];
		data[3]=monthinfo[0]["max_heart"];
		data[4]=monthinfo[0]["help_enable"];
		Memory.Instance.month_bonus_enable=monthinfo[0]["bonus_enable"];
		return data;
	}

	/// <summary>
	/// Example for type 0: 25 mandrakes give 3, and 3 of this seed add 1, for a bonus of 4.
	/// </summary>
	private int BonusHeart(int type, string seedid){
		int result=0;
		if(type==0){
			int mandrake_count=msystem.GetAllMandrakeCount();
			if(mandrake_count>=5 && mandrake_count<10){
				result=1;
			}else if(mandrake_count>=10 && mandrake_count<20){
				result=2;
			}else if(mandrake_count>=20 && mandrake_count<40){
				result=3;
			}else if(mandrake_count>=40 && mandrake_count<80){
				result=4;
			}else if(mandrake_count>=80){
				result=5;
			}
			int seedCount=msystem.GetSeedMandrakeCount(seedid);
			if(seedCount>=2 && seedCount<4){
				result+=1;
			}else if(seedCount>=4){
				result+=2;
			}
		}else{
			int illust_count=msystem.GetIllustHaveCount();
			if(illust_count>=10 && illust_count<20){
				result=1;
			}else if(illust_count>=20 && illust_count<30){
				result=2;
			}else if(illust_count>=30){
				result=3;
			}
		}
		return result;
	}
}
