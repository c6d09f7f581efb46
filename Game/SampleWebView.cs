/*
 * Each of the three handlers plays the system touch sound, then sends HELP, CREATOR or NOTICE to
 * this object's PlayMaker state machine. No page is opened here.
 */
using UnityEngine;

public class SampleWebView : MonoBehaviour
{

	void ViewURL_help()
	{
		// GameObject.Find returns null when no object named soundControl exists, and this line
		// then throws.
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("HELP");
	}
	
	void ViewURL_creator()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("CREATOR");
	}
	
	void ViewURL_notice()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("NOTICE");
	}

}
