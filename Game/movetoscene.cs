/*
 * Shows a prompt naming the currency in priceType and can jump to its shop tab. moveShop stores a
 * shop category in Memory, opens the shop through mainmenu and destroys this panel.
 */
using UnityEngine;

public class movetoscene : MonoBehaviour {
	public int priceType; // 1: 돈, 2: 루비, 8 : 사랑주머니 
	public GameObject msg_obj;// 내용 표시 텍스트

	public void ShowWin()
	{
		string iName = string.Empty;
		switch(priceType)
		{
			case (int)ItemType.COIN:
				iName = msystem.TextLoad(75);
			break;
			case (int)ItemType.STAR:
				iName = msystem.TextLoad(76);
			break;
			case (int)ItemType.HEART:
				iName = msystem.TextLoad(77);
			break;
			case (int)ItemType.WATERINGCAN:
				iName = msystem.TextLoad(61);
			break;
		}
		
		// Text 91 contains the literal marker /t, which is replaced by the currency name. An
		// unmatched priceType leaves iName empty, so the marker is simply removed.
		msg_obj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(91).Replace("/t", iName);
	}
	
	private void moveShop()
	{
		switch(priceType)
		{
			case (int)ItemType.COIN:
				Memory.Instance.shopCate = 2;
			break;
			case (int)ItemType.STAR:
				Memory.Instance.shopCate = 0;
			break;
			case (int)ItemType.HEART:
				Memory.Instance.shopCate = 1;
			break;
			case (int)ItemType.WATERINGCAN:
				Memory.Instance.shopCate = 5;
			break;
		}
		// shopCate must be set before goShop runs. An unmatched priceType leaves the previous
		// category in place.
		GameObject.Find("main_btn").gameObject.GetComponent<mainmenu>().goShop();
		DelPanel();
	}
	
	private void DelPanel()
	{
		Destroy(gameObject);
	}
}
