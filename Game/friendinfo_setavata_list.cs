/*
 * Fills slots the same way as the illustration picker, but from mandrake rows of
 * iconlist_Mandrake. It sets type 0 plus mid and rare so ShowIcon can check LoadBookData. With 10
 * slots and 7 rows, slots 7 to 9 are deactivated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class friendinfo_setavata_list : MonoBehaviour {
	
	void StartIconShow(){
		
		Dictionary<int, Dictionary<string,string>> tempDic = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "type", "mandrake");
		
		GameObject panel = transform.FindChild("Panel").gameObject;
		for(int i = 0 ; i < panel.transform.GetChildCount(); i++){
			
		friendinfo_setavata_icon fsi = panel.transform.GetChild(i).gameObject.GetComponent<friendinfo_setavata_icon>();
		fsi.showicon = false;
			if(i < tempDic.Count){
			fsi.showicon = true;
			fsi.type = 0;
			fsi.iconID = Convert.ToInt32(tempDic[i]["id"]);
			fsi.mid = Convert.ToInt32(tempDic[i]["mid"]);
			fsi.rare = Convert.ToInt32(tempDic[i]["rare"]);
			fsi.avataSpriteName = tempDic[i]["icon_name"];
			}
			fsi.ShowIcon();
		}

	}
}
