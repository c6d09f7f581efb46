/*
 * On touch, plays the system touch sound and shows the alert whose message id is msgid.
 */
using UnityEngine;

public class pot_secreticon : MonoBehaviour {

	public int msgid;

	void ShowMsg()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(msgid, null);
	}
}
