/*
 * Fills a pop-up listing up to three mandrakes for one seed, each with a normal and a rare icon.
 * Only row 0 of the passed table is read: its name becomes the title, and columns mid_1 to mid_3
 * give mandrake ids for slots 0 to 2. A slot whose id is 0 is hidden. Otherwise each icon shows
 * the mandrake's sprite when LoadBookData returns above 0 for that kind, or an empty placeholder.
 * The grids are then repositioned and the FSM opens the window.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

using OwlDataAssetComponent;


public class wild_poticons : MonoBehaviour {
	public GameObject iconList_title;
	public GameObject msg;
	
	public GameObject iconList_icon_n;
	public GameObject iconList_icon_r;
	
	public void ShowIconPanel(Dictionary<int, Dictionary<string, string>> getseedinfo){
		iconList_title.GetComponent<UISysFontLabel>().Text = getseedinfo[0]["name"];
		tk2dSpriteCollectionData sd = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
		
		for(int ind = 1; ind <= 3; ind++){
			int curIndex = ind - 1;
			int idMatch1 = getseedinfo[0]["mid_" + ind].ToInt();
			
			if(getseedinfo[0]["mid_" + ind] != "0"){
				tk2dBaseSprite icon_n = iconList_icon_n.transform.GetChild(curIndex).gameObject.GetComponent<tk2dBaseSprite>();
				tk2dBaseSprite icon_r = iconList_icon_r.transform.GetChild(curIndex).gameObject.GetComponent<tk2dBaseSprite>();
				
				// Both icons are switched to the mandrake icon collection first, so the name
				// lookups below search that collection.
				icon_n.SwitchCollectionAndSprite(sd, 0);
				icon_r.SwitchCollectionAndSprite(sd, 0);
				
				if(msystem.LoadBookData(0, idMatch1) > 0){
					icon_n.spriteId = icon_n.GetSpriteIdByName(OwlDataAssetManager.Instance.GetDataById("mandrakeList", "sprite_normal", idMatch1.ToString()));
				}else{
					icon_n.spriteId = icon_n.GetSpriteIdByName("Book_icon_empty");
				}
				
				if(msystem.LoadBookData(1, idMatch1) > 0){
					icon_r.spriteId = icon_r.GetSpriteIdByName(OwlDataAssetManager.Instance.GetDataById("mandrakeList", "sprite_rare", idMatch1.ToString()));
				}else{
					icon_r.spriteId = icon_r.GetSpriteIdByName("Book_icon_empty_r");
				}
			}else{
				iconList_icon_n.transform.GetChild(curIndex).gameObject.SetActiveRecursively(false);
				iconList_icon_r.transform.GetChild(curIndex).gameObject.SetActiveRecursively(false);
			}
		}
		
		iconList_icon_n.GetComponent<UIGrid>().repositionNow = true;
		iconList_icon_r.GetComponent<UIGrid>().repositionNow = true;
		
		this.GetComponent < PlayMakerFSM > ().Fsm.Event("showWin");
	}
	
	void Close_iconList(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		this.GetComponent < PlayMakerFSM > ().Fsm.Event("closeWin");
	}
}
