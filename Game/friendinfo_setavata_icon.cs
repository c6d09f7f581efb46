/*
 * One slot in the avatar or illustration picker: the list scripts fill its fields and call
 * ShowIcon, and a tap reaches SetAvata. Type 0 draws from the mandrake icon atlas and shows the
 * real sprite only when LoadBookData(rare, mid) is above 0; otherwise it shows the empty book
 * icon. Type 1 draws from the illustration atlas, where iconID 0 is shown without a check and
 * other ids need LoadIllustDataByID(mid). setting is true only when the real sprite is shown, and
 * only then does SetAvata forward iconID to the editor.
 */
using UnityEngine;
using System;

public class friendinfo_setavata_icon : MonoBehaviour {
	
	public bool showicon;
	public int type;
	public int iconID;
	public int mid;
	public int rare;
	public string avataSpriteName;

	private bool setting;

	public void ShowIcon(){
		if(showicon){
			setting = false;
			if(type == 0){
		tk2dSpriteCollectionData ItemAtlas = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
		GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(ItemAtlas,0);
			if(msystem.LoadBookData(rare,mid) > 0){
			GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(avataSpriteName);
				setting = true;
			}else{
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName("Book_icon_empty");
			}
			}else if(type == 1){
		tk2dSpriteCollectionData ItemAtlas = Memory.Instance.illust_icon_collection as tk2dSpriteCollectionData;
		GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(ItemAtlas,0);			
			GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName("Book_icon_empty");
		if(iconID == 0){
			GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(avataSpriteName);
				setting = true;
			}else{
					if(msystem.LoadIllustDataByID(mid)){
			GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(avataSpriteName);
				setting = true;
					}
			}
			}
		}else{
			gameObject.SetActiveRecursively(false);
		}
	}
	void SetAvata(){
			if(setting){
					if(type == 0){
			    GameObject.Find("FriendInfoEdit(Clone)").gameObject.GetComponent<friendinfo>().ChangeAvataSet(iconID);
					}else if(type == 1){
			    GameObject.Find("FriendInfoEdit(Clone)").gameObject.GetComponent<friendinfo>().ChangeIllustSet(iconID);
					}
			}
	}
}
