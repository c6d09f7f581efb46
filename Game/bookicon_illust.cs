/*
 * Shows one illustration icon. ShowIcon always switches to the illust icon collection. It then
 * shows the named sprite and enables tapping when msystem.LoadIllustDataByID finds the
 * illustration or the version is "test"; otherwise it shows the empty icon. With showicon false
 * the object is destroyed. Tapping an enabled icon stores its id in Memory.Instance.ShowIllust and
 * opens the illustration view.
 */
using UnityEngine;
using SmoothMoves;

public class bookicon_illust : MonoBehaviour {
	public bool showicon;
	
	public int iconID;
	public string iconSpriteName;
	bool setting;
	
	public void ShowIcon () {
		tk2dSpriteCollectionData tmpCollection = Memory.Instance.illust_icon_collection as tk2dSpriteCollectionData;
		GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(tmpCollection, 0);
		
		if (showicon) {
			if (Memory.Instance.nowVersion == "test") {
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(iconSpriteName);
				setting = true;
			}
			else {
				setting = false;
				
				if (msystem.LoadIllustDataByID(iconID)) {
					GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(iconSpriteName);
					setting = true;
				}
				else {
					// setting stays false here, so ShowInfo ignores taps on this icon.
					GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName("Book_icon_empty");
				}
			}
				
				
		}
		else {
			Destroy(gameObject);
		}
	}
	
	void ShowInfo () {
		if (setting) {
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			Memory.Instance.ShowIllust = iconID;
			GameObject main = GameObject.Find("main").gameObject;
			GameObject illustParent = main.GetComponent<ingame>().illustObj;
			GameObject illustObj = Instantiate(illustParent,new Vector3(3200,0,-500), Quaternion.identity) as GameObject;
			illustscene script = illustObj.GetComponent<illustscene>();
			
			script.IllustViewStart();
		}
	}
	
}
