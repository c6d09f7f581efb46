/*
 * Hides its parent panel on a tk2d button-down by moving it to x = 1400, keeping y and z, without
 * destroying it.
 */
using UnityEngine;

public class alertCloseBtn : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<tk2dButton>().ButtonDownEvent += BackBtn;
	}
		
	void BackBtn(tk2dButton source)
	{
	    transform.parent.position = new Vector3(1400,transform.parent.position.y,transform.parent.position.z);
	}
}
