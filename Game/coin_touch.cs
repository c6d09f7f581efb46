/*
 * Sends kill to its FSM at Start. GetCoin plays coin sound type-1, so type 1 picks index 0.
 */
using UnityEngine;

public class coin_touch : MonoBehaviour {
    public int type;
    public int getcoin;
	// Use this for initialization
	void Start () {
		GetComponent<PlayMakerFSM>().Fsm.Event("kill");
	}
	
	void GetCoin()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().GetCoin(type-1);
	}
}
