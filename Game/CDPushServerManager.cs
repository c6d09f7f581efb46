/*
 * Fetches the device push token by calling the static GetPushToken method of an Android Java
 * plugin class through Unity's Java bridge.
 */
using UnityEngine;

public class CDPushServerManager : MonoBehaviour {
	public static void LaunchPushServer()
	{
	}
	public static string GetPushToken()
	{
		AndroidJavaClass cls_IAPCore =new AndroidJavaClass("com.syderex.mandrakegirls2.jpn.CD_IAPCore");
		AndroidJavaObject obj_Activity = cls_IAPCore.GetStatic<AndroidJavaObject>("currentActivity");
		return cls_IAPCore.CallStatic<string>("GetPushToken");
	}
}
