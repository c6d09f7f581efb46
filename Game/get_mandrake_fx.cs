/*
 * Plays the reveal effect for an obtained mandrake. StartMandFx loads the effect bundle
 * asynchronously, and SetFxCollection keeps its sprite collection and bundle, then starts this
 * object's FSM. ShowFx spawns the popup with the flower's sprite and message, and UnLoadFx
 * releases the bundle and destroys this object. ShowFx and UnLoadFx depend on SetFxCollection
 * having run first, because col and get_AssetBundle are set only there.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;

public class get_mandrake_fx : MonoBehaviour {

	public GameObject congratuFx;

	tk2dSpriteCollectionData col;

	object mandrake_fx_collection;

	int nowMandrakeID;
	AssetBundle get_AssetBundle;


	public void StartMandFx(int mid)
	{
		// The mandrake id is stored before the load because the callback only receives the bundle.
		nowMandrakeID = mid;
		this.GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Mandrake_Fx.unity3d", SetFxCollection);
	}

	void SetFxCollection(AssetBundle tmp_AssetBundle)
	{
		mandrake_fx_collection = tmp_AssetBundle.Load("Fx_Mandrake", typeof(tk2dSpriteCollectionData));
		col = mandrake_fx_collection as tk2dSpriteCollectionData;
		get_AssetBundle = tmp_AssetBundle;
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().DrumRollSE();
		this.GetComponent<PlayMakerFSM>().Fsm.Event("start");
	}

	
	void ShowFx(){
		Dictionary<string, string> flower_info =  OwlDataAssetManager.Instance.GetDataRow("mandrakeList", nowMandrakeID.ToString());
		string ment = msystem.TextLoad(System.Convert.ToInt32(flower_info["attribute"])); //초반에 꽃 뒤 나오는 메세지

		GameObject get_fx = (GameObject)Instantiate(congratuFx, new Vector3(2720, 480, -420), Quaternion.identity);
		// The popup gets a link back to this object so that its close script can call UnLoadFx.
		get_fx.GetComponent<get_mandrake_fx_close>().bbopki_panel = this.gameObject;

		GameObject obj = get_fx.transform.FindChild("image").gameObject;
		obj.GetComponent<tk2dSprite>().SwitchCollectionAndSprite(col, 0);
		obj.GetComponent<tk2dSprite>().spriteId =  obj.GetComponent<tk2dSprite>().GetSpriteIdByName(flower_info["sprite_normal"]);

		GameObject obj_t = get_fx.transform.FindChild("background_1").gameObject.transform.FindChild("name").gameObject;

		// In text 86, /a becomes the attribute message, /o the row's no field and /m its
		// category_name.
		string fxment = msystem.TextLoad(86).Replace("/a", ment); // 꽃 뒤에 나오는 메세지..
		fxment = fxment.Replace("/o", flower_info["no"]);
		fxment = fxment.Replace("/m", flower_info["category_name"]);

		obj_t.GetComponent<UISysFontLabel>().Text = fxment;

		get_fx.GetComponent<PlayMakerFSM>().Fsm.Event("start");
	}

	public void UnLoadFx()
	{
		// Unload(true) also unloads assets loaded from the bundle, including the sprite collection
		// held in col.
		get_AssetBundle.Unload(true);
		Destroy(this.gameObject);
	}

}
