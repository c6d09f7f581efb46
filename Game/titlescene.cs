/*
 * Shows the loading illustration. It creates the object, switches it to the sprite collection kept
 * in Memory at index 0, then picks the sprite by its stored name and scales it.
 */
using UnityEngine;

public class titlescene : MonoBehaviour {
	
	GameObject ChangeIllustOBJ;
	GameObject CreateIllustOBJ;
	string GetIllustID;
	
	void Start(){
		CreateIllustOBJ = Instantiate(Memory.Instance.loadingillust1, new Vector3(320,480,300), Quaternion.identity) as GameObject;
	
		tk2dSpriteCollectionData _kit = Memory.Instance.loadingillust2 as tk2dSpriteCollectionData;
		
		CreateIllustOBJ.GetComponent<tk2dSprite>().SwitchCollectionAndSprite(_kit, 0);
		CreateIllustOBJ.GetComponent<tk2dSprite>().spriteId = CreateIllustOBJ.GetComponent<tk2dSprite>().GetSpriteIdByName(Memory.Instance.loadingillustName);
		
		CreateIllustOBJ.GetComponent<tk2dSprite>().scale = new Vector3(320,320,320);
	}
}
