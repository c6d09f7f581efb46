/*
 * Shows the notice images numbered from 1. Each image is downloaded from the resource server and
 * the notice panel FSM is shown once the texture arrives. The player can page forward, close the
 * panel, or hide it for the rest of the day.
 */
using UnityEngine;
using System;

public class title_notice : MonoBehaviour {
	
	public GameObject notice_panel;
	int notice_no_now;
	
	void Start(){
		notice_no_now = 1;
		ReloadTexture(notice_no_now);
	}
	
	public void ReloadTexture(int notice_no){
		// Builds the URL of notice_N.png under the Notice folder of the asset bundle path.
		string uri = string.Format("{0}{1}/Notice/notice_{2}.{3}",
			Memory.Instance.serverUrl_Resource, 
			Memory.Instance.AssetBundlesFolder, 
			notice_no,
			"png");
		GetComponent<WebImageDownLoader>().Load(uri, dlg_ReloadTexture);
	}
	
	void dlg_ReloadTexture(Texture2D arg_Texture)
    {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysPageSE();
        renderer.material.SetTexture("_MainTex", arg_Texture);
		notice_panel.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
    }
	
	void CloseWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		
		notice_panel.GetComponent<PlayMakerFSM>().Fsm.Event("CloseWin");
	}
	
	void NextLoadNotice(){
		// The counter grows with no upper bound checked here.
		notice_no_now++;
		ReloadTexture(notice_no_now);
	}

	
	void notToday(){
		string date = string.Format("{0}-{1}-{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
		// Stores today's date in the format title_main.Awake compares, so the notice is skipped
		// until the date changes.
		ES2.Save(date, Memory.Instance.SavePath+"todaynotice");	//하루 팝업 미출력으로 로컬에 저장
		notice_panel.GetComponent<PlayMakerFSM>().Fsm.Event("CloseWin");
	}
}
