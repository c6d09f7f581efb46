/*
 * Privacy window: two handlers open the address stored in the value column of the setting row
 * privacy_link1 or privacy_link2, and AgreePrivacy plays a touch sound, records consent and
 * destroys the window.
 */
using UnityEngine;
using OwlDataAssetComponent;

public class privacy_win : MonoBehaviour {
	void showPrivacy1 () {
		Application.OpenURL(OwlDataAssetManager.Instance.FindData("setting","name","privacy_link1")[0]["value"]);
	}
	
	void showPrivacy2 () {
		Application.OpenURL(OwlDataAssetManager.Instance.FindData("setting","name","privacy_link2")[0]["value"]);
	}
	
	void AgreePrivacy () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		Debug.Log("PrivacyAgreed");
		// Consent is stored as the string "1" under PrivacyAgreed.
		Save.SaveString("PrivacyAgreed", "1");
		// Runs after the save, so the window closes only once consent is stored.
		Destroy(gameObject);
	}
}
