/*
 * Handles a pot's button. Without a ready flower it opens the upgrade confirm window for this pot;
 * otherwise it copies which of the four flower slots are filled into FSM variables and fires the
 * FSM's get event.
 */
using UnityEngine;

public class potUpgradebtn : MonoBehaviour {

	public int potID;
	public bool GetFlower;

	public GameObject upgradePanel;
	int pot_open;

	public GameObject[] getFlowerId = new GameObject[4];


	void upgrade(){
		if(GetFlower == false)
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			int[] user = msystem.LoadUserData();
			// User data slots 3 to 6 hold the levels of pots 1 to 4, so potID 1 reads slot 3.
			pot_open = user[(potID + 2)];
			if(pot_open <= Memory.Instance.potLvMax)
			{
				GameObject win = (GameObject)Instantiate(upgradePanel, new Vector3(320f, 480f, -260f), Quaternion.identity);
				win.GetComponent<potupgradeconfirm>().setPotID(potID);
			}
		}
		else{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().FlowerGlowSE();
			getFlowerId = this.GetComponent<pot>().getFlowerId;

			for(int i=0;i<4;i++)
			{
				if(getFlowerId[i]!=null)
				{
					this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("check"+(i+1)).Value = 1;
				}
				else
				{
					this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("check"+(i+1)).Value = 0;
				}
			}
			this.GetComponent<PlayMakerFSM>().Fsm.Event("get");
		}
	}
}
