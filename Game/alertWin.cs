/*
 * CloseWin destroys the whole GameObject this component sits on.
 */
using UnityEngine;

public class alertWin : MonoBehaviour {
	private void CloseWin()
	{
		Destroy(gameObject);
	}
}
