/*
 * Runs the help screen. StartHelp fills a fixed set of list rows from the "help" entries whose
 * show value is "1", hides the rows left over, and builds the credits text from "artistList".
 * Clicked rows call ShowDetail with their id. The panel moves between list, detail and credits
 * views only through PlayMaker FSM events, and CloseWin destroys the whole panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class help_main : MonoBehaviour {
	
	public GameObject listObj;
	public GameObject LoaderObj;
	public GameObject detailTitle;
	public GameObject detailText;
	public GameObject creatorText;
	public GameObject creatorBg;
	
	public void StartHelp()
	{
		//read help list
		Dictionary<int, Dictionary<string, string>> get_help_list_array = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("help", "show", "1");
		
		
		// The number of rows is the number of child objects; entries beyond that count are not
		// shown.
		for (int i = 0; i < listObj.transform.GetChildCount(); i++)
		{
			GameObject currentList = listObj.transform.GetChild(i).gameObject;
			currentList.SetActiveRecursively(true);
			
			if(i < get_help_list_array.Count)
			{
				currentList.transform.FindChild("text").gameObject.GetComponent<UISysFontLabel>().Text = get_help_list_array[i]["title"];
				currentList.GetComponent<help_list>().helpid = get_help_list_array[i]["id"];
				// Each row gets this panel, so its click comes back to ShowDetail here.
				currentList.GetComponent<help_list>().helpPanel = gameObject;
			}
			else
			{
				currentList.SetActiveRecursively(false);
			}
			
			GetComponent<PlayMakerFSM>().Fsm.Event("start");
		}
		
		
		//creator's list
		Dictionary<int, Dictionary<string, string>> get_credit_list_array = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("artistList", "show", "1");
		string credlist = string.Empty;
		
		for (int i = 0; i < get_credit_list_array.Count; i++)
		{
			// Each credited name ends with a newline, including the last one.
			credlist = credlist + get_credit_list_array[i]["name"]+System.Environment.NewLine;
		}
		
		creatorText.GetComponent<UILabel>().text = credlist;
		// The background height grows 36 per name on top of a base of 68; five names give 5 × 36 +
		// 68 = 248.
		creatorBg.transform.localScale = new Vector3(540f, Convert.ToSingle(get_credit_list_array.Count*36+68), 1);
		
		// The indicator is hidden only after both lists have been built.
		UnityEngine.GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever();
	}
	
	public void ShowDetail(string getid)
	{
		
		Dictionary<string, string> get_detail_array = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("help", getid);
		
		detailTitle.GetComponent<UISysFontLabel>().Text = get_detail_array["title"];
		// The help text marks line breaks as "/n"; these are turned into real newlines.
		detailText.GetComponent<UISysFontLabel>().Text = get_detail_array["text"].Replace("/n", System.Environment.NewLine);
		
		GetComponent<PlayMakerFSM>().Fsm.Event("show_detail");
		
	}
	
	void ShowCreator()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("show_creator");
	}
	
	void CloseDetail()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("close_detail");
	}
	
	void CloseCreator()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("close_creator");
	}
	
	void CloseWin()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GameObject.Destroy(gameObject);
	}
}
