/*
 * Calls named Java methods on the current Unity Android activity, fetched from
 * UnityPlayer.currentActivity on each call, so it works only where that activity defines
 * FB_Initialize, FB_Login and FB_Logout.
 */
using UnityEngine;

public static class lib_Facebook
{
	
	// #########################################################
	// Function Public
	// #########################################################
	static public void Initialize(string arg_str_ObjectName, string arg_str_ResultDelegate)
	{
		AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The object name and result method name are passed to the Java side unchanged.
		activity.Call("FB_Initialize", arg_str_ObjectName, arg_str_ResultDelegate);
	}
	
	public static void Login()
	{
		AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("FB_Login");
	}
	
	public static void Logout()
	{
		AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("FB_Logout");
	}
}
