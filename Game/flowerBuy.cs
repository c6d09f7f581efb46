/*
 * Decides whether a pot's flower slot is owned, showing either the slot's buy panel or the flower,
 * and forwards a buy request to ingame with the values SetShow stored.
 */
using UnityEngine;

public class flowerBuy : MonoBehaviour {

	GameObject flower_obj;
	int getid;
	int pot_id;
	int[] priceData;
	
	public void SetShow(int potid,int flowerid, GameObject flowerObj )
	{
		
		flower_obj = flowerObj;
		pot_id = potid;
		
		
		string wordString = "pot" + potid.ToString() + "_flower_" + flowerid.ToString();
		priceData = msystem.GetPriceData(wordString);
		// Flat slot index, four per pot: pot 2, flower 3 gives 7.
		getid = ( (potid-1) *4 )+ flowerid;
		
		// A zero price or a CheckIllustData result of "1" counts as owned: the flower shows with
		// HaveID 1 and its parent collider on; otherwise the buy panel shows and the collider is
		// off.
		if(priceData[0] == 0)
		{
			GetComponent<PlayMakerFSM>().Fsm.Event("set_out"); 
			
			flowerObj.GetComponent<PlayMakerFSM>().Fsm.Event("set_pos"); 
			flowerObj.gameObject.GetComponent<flower>().HaveID = 1;
			flowerObj.transform.parent.gameObject.collider.enabled = true;
		}else
		{
			if(msystem.CheckIllustData(getid) == "1")
			{
				GetComponent<PlayMakerFSM>().Fsm.Event("set_out"); 

				flowerObj.GetComponent<PlayMakerFSM>().Fsm.Event("set_pos"); 
				flowerObj.gameObject.GetComponent<flower>().HaveID = 1;
				flowerObj.transform.parent.gameObject.collider.enabled = true;
			}else
			{
				GetComponent<PlayMakerFSM>().Fsm.Event("set_pos"); 
				flowerObj.GetComponent<PlayMakerFSM>().Fsm.Event("set_out"); 
				flowerObj.gameObject.GetComponent<flower>().HaveID = 0;
				flowerObj.transform.parent.gameObject.collider.enabled = false;
			}
		}
		
	}
	
	/// <summary>
	/// Uses fields stored by SetShow, so SetShow must run first.
	/// </summary>
	void BuyFlowerPos()
	{
		GameObject.Find("main").GetComponent<ingame>().BuyFlowerPos(getid , priceData , pot_id , flower_obj);
	}
	
	
}
