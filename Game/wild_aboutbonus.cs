/*
 * Close handler that plays the cancel sound, then leaves the closing to its state machine's
 * closeWin event.
 */
using UnityEngine;

public class wild_aboutbonus : MonoBehaviour
{

		public void CloseWin ()
		{
		
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().SysCancelSE ();
				GetComponent<PlayMakerFSM> ().Fsm.Event ("closeWin");
		}
}
