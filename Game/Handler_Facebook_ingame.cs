/*
 * Passes a Facebook result to the optionmain component on the object named optionWindow(Clone).
 */
using System;
using UnityEngine;

[Serializable]
public class Handler_Facebook_ingame : MonoBehaviour
{
	public virtual void EventHandler_Facebook( object Value )
	{
		GameObject.Find("optionWindow(Clone)").GetComponent("optionmain").SendMessage("ResultFacebook",Value);
	}
}
