/*
 * Fills the mandrake book grid for the category in Memory.Instance.mandrakeDetailCate. It
 * highlights the matching tab, loads the matching icon rows and gives row i to child i. It then
 * re-lays the grid and scrolls the parent panel to y 475.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class book_list_mandrake : MonoBehaviour {
	
	/// <summary>
	/// Five tab buttons indexed by category: 0 for all, 1 to 4 for attr.
	/// </summary>
	public GameObject[] CetaMenu = new GameObject[5];
	
	public void StartList () {
		Dictionary<int, Dictionary<string, string>> getDB1 = new Dictionary<int, Dictionary<string, string>>();
		
		for(int i=0 ; i<5 ; i++){
			CetaMenu[i].GetComponent<UISprite>().spriteName = "UI_btn_normal_02";
		}
		// mandrakeDetailCate must be 0 to 4 because it indexes this array.
		CetaMenu[Memory.Instance.mandrakeDetailCate].GetComponent<UISprite>().spriteName = "UI_btn_normal_03";
		
		switch(Memory.Instance.mandrakeDetailCate){
		case 0:
			getDB1 = OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "type", "mandrake");
			break;
		case 1:
			getDB1 = OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "attr", "1");
			break;
		case 2:
			getDB1 = OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "attr", "2");
			break;
		case 3:
			getDB1 = OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "attr", "3");
			break;
		case 4:
			getDB1 = OwlDataAssetManager.Instance.FindData("iconlist_Mandrake", "attr", "4");
			break;
		}
		
		for (int i = 0; i < this.transform.GetChildCount(); i++) {
			this.transform.GetChild(i).gameObject.SetActiveRecursively(true);
			
			bookicon list = this.transform.GetChild(i).gameObject.GetComponent<bookicon>();
				
			list.showicon = false;
				
			// Children past the last row keep showicon false, and ShowIcon is still called for
			// them.
			if(i < getDB1.Count){
				list.showicon = true;
				list.iconID = System.Convert.ToInt32(getDB1[i]["mid"]);
				list.type = System.Convert.ToInt32(getDB1[i]["rare"]);
				list.iconSpriteName = getDB1[i]["icon_name"];
			}
			
			list.ShowIcon();
		}
		
		GetComponent<UIGrid>().repositionNow = true;
		
		transform.parent.gameObject.GetComponent<SpringPanel>().target.y = 475;
		transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
	}
}
