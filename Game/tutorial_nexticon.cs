/*
 * Shows or hides the icon by sending show or hide to its PlayMaker state machine.
 */
using UnityEngine;


public class tutorial_nexticon : MonoBehaviour
{

	void ShowIcon ()
	{
		GetComponent<PlayMakerFSM> ().Fsm.Event ("show");
	}

	void HideIcon ()
	{
		GetComponent<PlayMakerFSM> ().Fsm.Event ("hide");
	}
}
