/*
 * A month-seed shop slot that plays a touch sound and asks shopmain, found four parents up, to
 * open the detail panel for its itemid.
 */
using UnityEngine;

public class shop_monthseedslot : MonoBehaviour {

	public int itemid;
	public bool buyitem;
	private void BuyItem()
	{		
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject obj = transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject;
		obj.GetComponent<shopmain>().ShowSeedDetail(itemid);
		
    }

}
