/*
 * Shows one mandrake icon in the book. ShowIcon swaps the sprite to the mandrake icon collection.
 * When msystem.LoadBookData reports the entry, or the version is "test", the configured sprite is
 * kept and the icon becomes tappable; otherwise the empty icon is shown. Tapping an unlocked icon
 * opens the mandrake detail view.
 */
using UnityEngine;
using SmoothMoves;

public class bookicon : MonoBehaviour {
    public int type;	
	public int iconID;
	public string iconSpriteName;
	public bool showicon;
	bool touched;
	
	public void ShowIcon () {
		touched = false;
		if (showicon) {
			tk2dSpriteCollectionData tmpCollection = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
			GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(tmpCollection, 0);
			
			if (Memory.Instance.nowVersion == "test") {
				touched = true;
			}
			else {
				if (msystem.LoadBookData(type, iconID) > 0) {
					touched = true;
				}
				else {
					// The empty name overwrites iconSpriteName itself, and type 1 uses the "_r"
					// variant.
					iconSpriteName = "Book_icon_empty";
					if (type == 1) {
						iconSpriteName = "Book_icon_empty_r";
					}
				}
			}
			
			GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(iconSpriteName);
		}
		else {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	int ShowBookCount (int type, int id) {
		return msystem.LoadBookData(type, id);
	}
	
	void ShowInfo () {
		if (touched) {
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			// Both Memory fields are written before the detail prefab is spawned and
			// ViewMandrakeStart runs.
			Memory.Instance.mandrakeDetail = iconSpriteName;
			Memory.Instance.mandrakeRare = type;
			GameObject main = GameObject.Find("main").gameObject;
			GameObject detailInMain = main.GetComponent<ingame>().mandrakeDetailObj;
			GameObject mandrakeDetailObj = Instantiate(detailInMain,new Vector3(3200,0,-400), Quaternion.identity) as GameObject;
			mandrakeDetail script = mandrakeDetailObj.GetComponent<mandrakeDetail>();
			
			script.ViewMandrakeStart();
		}
	}
}
