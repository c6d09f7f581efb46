/*
 * Forwards a log event string to the current Android activity's Flurry_WriteLogEvent method and
 * disposes the Java handles after the call.
 */
using UnityEngine;

public class scr_Flurry : MonoBehaviour 
{
	public static void WriteLogEvent(string arg_Log)
	{
		
		using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject javaObject = javaClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				 javaObject.Call( "Flurry_WriteLogEvent" , arg_Log );
			}
		}
	}
	
}
