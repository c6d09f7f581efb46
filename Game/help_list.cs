/*
 * A help list row: clicking it plays a touch sound and asks help_main to show this row's helpid.
 */
using UnityEngine;

public class help_list : MonoBehaviour {
	public string helpid;
	public GameObject helpPanel;
	
	void ShowHelp()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		helpPanel.GetComponent<help_main>().ShowDetail(helpid);
	}
	
}
