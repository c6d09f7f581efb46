using UnityEngine;

public class ngui_setString : MonoBehaviour {
	public int stringID;
	// Use this for initialization
	void Start () {
		// Needs a UILabel on the same object.
		GetComponent<UILabel>().text = msystem.TextLoad(stringID);
	}
}
