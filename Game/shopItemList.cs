/*
 * A shop list entry that, while buycheck is set, plays a touch sound and passes its shopItemId and
 * itself to shopmain.BuyItem.
 */
using UnityEngine;

public class shopItemList : MonoBehaviour {
	
	public bool buycheck;
	public int shopItemId;

	private void BuyItem()
	{

		if(buycheck)
		{
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			// The shopmain component must sit exactly four parents up, or GetComponent returns
			// null here.
			GameObject obj = transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			obj.GetComponent<shopmain>().BuyItem(shopItemId,gameObject);
		}
		
			
	}
}
