/*
 * Fills each child slot of Panel with one illust-type row from iconlist_Illust, looked up by keys
 * 0 up to the row count, and uses the row's gid as mid. Slots past the last row get showicon
 * false, so ShowIcon deactivates them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class friendinfo_setavata_illust : MonoBehaviour {
	
	void StartIconShow(){
		
		Dictionary<int, Dictionary<string,string>> tempDic = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("iconlist_Illust", "type", "illust");
		
		GameObject panel = transform.FindChild("Panel").gameObject;
		for(int i = 0 ; i < panel.transform.GetChildCount(); i++){
			
		friendinfo_setavata_icon fsi = panel.transform.GetChild(i).gameObject.GetComponent<friendinfo_setavata_icon>();
		fsi.showicon = false;
			if(i < tempDic.Count){
			fsi.showicon = true;
			fsi.type = 1;
			fsi.iconID = Convert.ToInt32(tempDic[i]["id"]);
			fsi.mid = Convert.ToInt32(tempDic[i]["gid"]);
			fsi.avataSpriteName = tempDic[i]["icon_name"];			
			}
			fsi.ShowIcon();
		}

	}
}
