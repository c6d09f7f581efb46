/*
 * Forwards in-app purchase calls to Java methods on the current Unity Android activity. Each
 * method opens the UnityPlayer class, reads currentActivity and invokes a Java method, passing its
 * string arguments in order. GameObject and method names are passed as plain strings, and nothing
 * is returned to C#.
 */
using UnityEngine;

public class CD_IAPHelper : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// arg_IAPIDList goes through as one unchanged string, so any separator format inside it is set
	/// by the Java side.
	/// </summary>
	public void GetItemPrice(string arg_IAPIDList, 
		string arg_GameObjectName, string arg_SuccessFunctionName)
	{
		using (AndroidJavaClass plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = plugin.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GetItemPrice", arg_IAPIDList, 
				arg_GameObjectName, arg_SuccessFunctionName);
        }	
	}
	
	/// <summary>
	/// The five strings are passed by position, so the Java method must accept exactly this count
	/// and order.
	/// </summary>
	public void Purchase(string arg_IAPID, string arg_GameObjectName, 
		string arg_SuccessFunctionName, string arg_FailedFunctionName, string arg_SenderID)
	{
		using (AndroidJavaClass plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = plugin.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Purchase", arg_IAPID, arg_GameObjectName, 
				arg_SuccessFunctionName, arg_FailedFunctionName, arg_SenderID);
        }		
	}
	
	/// <summary>
	/// Calls the Java method ConsumeAllItems with the object name and two method-name strings, in
	/// this order.
	/// </summary>
	public void ConsumeAllItems(string arg_GameObjectName, string arg_ResultFunction, string arg_EndOfConsume)
	{
		using (AndroidJavaClass plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = plugin.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ConsumeAllItems", arg_GameObjectName, arg_ResultFunction, arg_EndOfConsume);
        }		
	}
	
	/// <summary>
	/// Calls DisposeIAP on the activity. The class does not implement IDisposable, so nothing calls
	/// this automatically.
	/// </summary>
	public void Dispose()
	{
		using (AndroidJavaClass plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = plugin.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("DisposeIAP");
        }
	}
}
