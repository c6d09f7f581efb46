using UnityEngine;

public class ui_frame : MonoBehaviour {

	public GameObject[] ios_frame = new GameObject[2];
	// Use this for initialization
	void Start () {
		// Both frames are always destroyed on start, with no platform check.
		Destroy(ios_frame[0]);
		Destroy(ios_frame[1]);
	}
}
