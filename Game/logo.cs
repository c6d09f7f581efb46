/*
 * Writes 0 under a fixed save key when the scene starts.
 */
using UnityEngine;

public class logo : MonoBehaviour {
	void Start () {
		ES2.Save(0, Memory.Instance.SavePath+"3e2ifD4Ie",msystem.ES2SaveSetting("3e2ifD4Ie"));
	}
}
