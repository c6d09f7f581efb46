/*
 * Drives the window for kicking a wild mandrake. It shows the price, and on confirm it calls
 * wild_panel and destroys itself together with the detail window.
 */
using UnityEngine;

public class wild_kickwin : MonoBehaviour {
	
	public GameObject priceicon;
	public GameObject price;
	public GameObject detailwin;
	
	//Priceの変更 
	public void ShowKickWin(int priceType, string pricevalue){

		// Any price type other than COIN uses the second sprite.
		if(priceType == (int)ItemType.COIN)
		{
			//散らす画面のアイコンをIcoinにする
			priceicon.GetComponent<UISprite>().spriteName = "UI_coin_so";
		}else{
			//散らす画面のアイコンをコインにする
			priceicon.GetComponent<UISprite>().spriteName = "UI_eru_so";
		}
			//散らす画面のテキストをpricevalueにする
			price.GetComponent<UILabel>().text = pricevalue;
		

	}
	

	//KickWildMandrakeBtn	***Delegate(wild_kickwin.cs/wild_panel.cs)
	void KickWildMandrakeBtn(){
		GameObject.Find("wild_Panel(Clone)").gameObject.GetComponent<wild_panel>().KickWildMandrake();
		Destroy(detailwin);
		Destroy(gameObject);
		
	}
	
	/// <summary>
	/// Cancel destroys only this window; the detail window stays open.
	/// </summary>
	void Close_Kick(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		Destroy(gameObject);
	
	}
		
	}
