/*
 * CloseWin plays the cancel sound and sends closeWin only after NowTouched has set touched.
 * AcceptRain zeroes potid on main's main_reduceflowertime, then calls FlowerReduceTime.
 */
using UnityEngine;

public class congratulation_close : MonoBehaviour {
public bool touched;
	void NowTouched () {
		touched = true;
	}
	void CloseWin()
	{
		if(touched)
		{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
		}
	}
	
	void AcceptRain()
	{
		main_reduceflowertime mrf = GameObject.Find("main").gameObject.GetComponent<main_reduceflowertime>();
		mrf.potid = 0;
		mrf.FlowerReduceTime();
	}
}
