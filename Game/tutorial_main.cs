/*
 * Shows a paged NPC tutorial dialogue. ShowTutorial reads the tutoID row of tutorial_List, loads
 * the tutorial_Detail rows whose tid matches that row's talk value, and draws page 0. NextTalkPage
 * advances through the pages and, after the last one, either shows a tutorial marker or saves
 * progress, then destroys this object. ShowTutorial must run first, because it fills the shared
 * page data.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using OwlCodeExtensions;
using OwlDataAssetComponent;



public class tutorial_main : MonoBehaviour
{
	
	
	
	public int tutoID;
	public int tutoType;  //0.開始チュートリアル, 1.イベント系チュートリアル
	public GameObject tuto_npc;
	public GameObject tuto_npcName;
	public GameObject tuto_talk;
	public GameObject tuto_talk_next;
	public GameObject tuto_image;	
	
	private Dictionary<string, string> tutoData = new Dictionary<string, string>();

	/// <summary>
	/// Detail rows keyed by page index. Paging starts at 0 and counts up, so it relies on keys 0 to
	/// Count-1; a missing key throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> tutoTalk = new Dictionary<int, Dictionary<string, string>>();
	
	private int pageCountTotal;
	private int pageCurrent;	
	private GameObject tuto_talk_frame;
		


	public void ShowTutorial(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl> ().HouseBellBG ();
		

		tutoData = OwlDataAssetManager.Instance.GetDataRow ("tutorial_List", tutoID.ToString ());
		tutoTalk = OwlDataAssetManager.Instance.FindData ("tutorial_Detail", "tid", tutoData["talk"]);
		pageCountTotal = tutoTalk.Count;
		pageCurrent = 0;		


		ShowTalkPage(pageCurrent);
		
				
	}	
	
	
	
	public void ShowTalkPage(int CurrentPage){
		
		// A column holding the text "null" means that element is absent on this page; the name
		// label then gets a single space.
		if(tutoTalk[CurrentPage]["npc_name"] != "null"){
			tuto_npcName.GetComponent<UISysFontLabel> ().Text = tutoTalk[CurrentPage]["npc_name"];
		} else {
			tuto_npcName.GetComponent<UISysFontLabel> ().Text = " ";
		}
	
		
		if(tutoTalk[CurrentPage]["npc_sprite"] != "null"){
			tuto_npc.SetActiveRecursively(true);
			tuto_npc.GetComponent<tk2dBaseSprite>().spriteId = tuto_npc.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(tutoTalk[CurrentPage]["npc_sprite"]);
			// The npc_align value is sent as the PlayMaker FSM event name.
			tuto_npc.GetComponent<PlayMakerFSM>().Fsm.Event (tutoTalk[CurrentPage]["npc_align"]);
		} else {
			tuto_npc.SetActiveRecursively(false);
		}

		///
		// 挿絵
		///
		
		if(tutoTalk[CurrentPage]["image"] != "null"){
			
			tuto_image.SetActiveRecursively(true);
			tuto_image.GetComponent<tk2dBaseSprite>().spriteId = tuto_image.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(tutoTalk[CurrentPage]["image"]);
			
			// The position goes into the FSM variables set_x and set_y before the setPos event is
			// sent, so the event reads the new values.
			tuto_image.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmFloat("set_x").Value = tutoTalk[CurrentPage]["image_x"].ToSingle();
			tuto_image.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmFloat("set_y").Value = tutoTalk[CurrentPage]["image_y"].ToSingle();
			
			tuto_image.GetComponent<PlayMakerFSM>().Fsm.Event ("setPos");
			
			
		} else {
			tuto_image.SetActiveRecursively(false);			
		}		
	
		
		
		
		// The data marks line breaks with the two characters /n, which become real newlines here.
		tuto_talk.GetComponent<UISysFontLabel> ().Text = tutoTalk[CurrentPage]["talk"].Replace("/n", Environment.NewLine );
				
		
		
	}
	
	
	
	private void NextTalkPage(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl> ().SysTouchSE ();
		
		// With 3 pages, pageCurrent goes 0, 1, 2; the press at page 2 takes the finishing branch.
		if(pageCurrent < pageCountTotal - 1){
			pageCurrent ++;
			ShowTalkPage(pageCurrent);
		} else {
			
			if(tutoType == 0){
				//普通のチュートリアル
				GameObject.Find("main").gameObject.GetComponent<tutorial_scene> ().ShowTutoMarker(tutoID);

			} else {
				//要所要所にあるチュートリアル
				
				if( tutoData["saveID"] != "0"){
					//セーブしない場合は0が入っている。
					GameObject.Find("main").gameObject.GetComponent<ingame>().SaveTutorialData(tutoData["saveID"].ToInt());
				}
				
			}

			Destroy(this.gameObject);			
		}
	}	
	
	

	
	
}
