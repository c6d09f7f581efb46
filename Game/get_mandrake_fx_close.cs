/*
 * Closes the mandrake popup only after NowTouched has set touched, unloading the effect first.
 */
using UnityEngine;

public class get_mandrake_fx_close : MonoBehaviour {

	public bool touched;
	public GameObject bbopki_panel;

	void NowTouched()
	{
		touched = true;
	}

	void CloseWin()
	{
		if(touched)
		{
			bbopki_panel.GetComponent<get_mandrake_fx>().UnLoadFx();
			this.GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
		}
	}


}
