using UnityEngine;

public class CDPushServerManager : MonoBehaviour {
	/// <summary>
	/// Does nothing, so calling it has no effect.
	/// </summary>
	public static void LaunchPushServer()
	{
	}
	/// <summary>
	/// Reads the push token from the static GetPushToken of the named Android class; the activity
	/// fetched here is unused.
	/// </summary>
	public static string GetPushToken()
	{
		string returnString="";
		AndroidJavaClass cls_UnityPlayer =new AndroidJavaClass("com.syderex.mandrakegirls2.jpn.CD_IAPCore");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		returnString = cls_UnityPlayer.CallStatic<string>("GetPushToken");
		
		return returnString;
	}
}
