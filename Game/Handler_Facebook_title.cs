/*
 * Passes a Facebook result to the title_fblogin component on the object named Facebook_Login.
 */
using System;
using UnityEngine;

[Serializable]
public class Handler_Facebook_title : MonoBehaviour
{
	public virtual void EventHandler_Facebook( object Value )
	{
		GameObject.Find("Facebook_Login").GetComponent("title_fblogin").SendMessage("ResultFacebook",Value);
	}
}
