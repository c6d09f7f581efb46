/*
 * Creates the help panel offset by (-320, -480) from this object, gives it this object as
 * LoaderObj, and starts it.
 */
using UnityEngine;

public class help_load : MonoBehaviour {
	public GameObject help_Panel;
	
	public void ShowList()
	{
		GameObject mlist = (GameObject) Instantiate(help_Panel, new Vector3(transform.position.x - 320f, transform.position.y- 480f, -340f), Quaternion.identity);
		help_main mhelp = mlist.GetComponent<help_main>();
		mhelp.LoaderObj = gameObject;
		mhelp.StartHelp();
	}
}
