/*
 * At start, deactivates this button and its children when the setting table's wild_menu_open value
 * is "0".
 */
using UnityEngine;

public class main_wild_btn : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "wild_menu_open")[0]["value"]=="0") {
			gameObject.SetActiveRecursively(false);
		}
	}
}
