/*
 * Forwards calls by name to methods on the current Android activity through Unity's Java bridge,
 * so it needs an Android runtime with those Java methods. Initialize passes a Unity object name,
 * two callback names and a user id. SetUserID passes one value and OpenWall passes none.
 */
using UnityEngine;


public class scr_AdPopcorn : MonoBehaviour {

	public void Initialize (string arg_GameObjectName
	                          ,string arg_str_fn_CloseWallEvent
	                          ,string arg_str_RewardEndEvent
	                          ,string arg_UUID
	                          )
	{
	
		// Each call looks up currentActivity afresh instead of caching it.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

			jo.Call("InitializeAdPopcorn", arg_GameObjectName, arg_str_fn_CloseWallEvent, arg_str_RewardEndEvent, arg_UUID);
		}
	
	}
	
	
	public void SetUserID (string arg_UUID) {
	
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

			jo.Call("SetUserID",  arg_UUID);
		}
	
	}
	
	
	public void OpenWall(){
	
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

			jo.Call("OpenWall");
		}
	
	}

}
