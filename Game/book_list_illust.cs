using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class book_list_illust : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Dictionary<int, Dictionary<string, string>> getDB1 = OwlDataAssetManager.Instance.FindData("iconlist_Illust", "type", "illust");
		
		// The loop starts at 1 and row i is shown in child i-1, so row 0 is never shown; every
		// child is filled or removed.
		for(int i = 1 ; i <= this.transform.GetChildCount() ; i++){
			bookicon_illust list = this.transform.GetChild(i-1).gameObject.GetComponent<bookicon_illust>();
				
			list.showicon = false;
			
			// The strict < means the highest row is dropped when rows are numbered from 1.
			if(i < getDB1.Count){
				list.showicon = true;
				list.iconID = System.Convert.ToInt32(getDB1[i]["gid"]);
				list.iconSpriteName = getDB1[i]["icon_name"];
			}
			
			list.ShowIcon();
		}
		
		GetComponent<UIGrid>().repositionNow = true;
	}
	
}
