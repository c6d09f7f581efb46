/*
 * A bank button that, on Start, writes its reward and price labels and hooks BuyItem to the
 * button's press. A press either grants the reward directly (IAP) or exchanges TakePrice for
 * GetMoney.
 */
using UnityEngine;

public class shopbankbtn : MonoBehaviour {
	
	public bool IAP;
	public int GetMoneyType;
	public int GetMoney;
	public int TakePriceType;
	public int TakePrice;
	
	
	private tk2dTextMesh _getCoin = null; 
    private tk2dTextMesh _takeCoin = null; 
	
	void Start()
	{
		// The handler is attached on press-down, so BuyItem runs as the button goes down rather
		// than on release.
		GetComponent<tk2dButton>().ButtonDownEvent += BuyItem;
		_getCoin = transform.FindChild("getCoin").gameObject.GetComponent<tk2dTextMesh>();
		_takeCoin = transform.FindChild("price").gameObject.GetComponent<tk2dTextMesh>();
				
		int GetName = 41;
		int PriceName = 42;
		string GetValue = string.Empty;
		string PriceValue = string.Empty;
		
		// For IAP the reward label uses text 42 and the price is the bare number; otherwise the
		// reward uses text 41 and the price is followed by text 42.
		if(IAP){
			GetName = 42;
			PriceValue = GetInAppPurchaseValue();
		}
		else
		{
			PriceValue = TakePrice.ToString() + " "+msystem.TextLoad(PriceName);
		}
			
		
		GetValue = GetMoney.ToString()+" "+msystem.TextLoad(GetName);
		
		_getCoin.text = GetValue;
		_getCoin.Commit();
		
		_takeCoin.text = PriceValue;
		_takeCoin.Commit();
		
		
	}
	
	public string GetInAppPurchaseValue()
	{
		return TakePrice.ToString();
	}
	
	private void BuyItem(tk2dButton source)
	{
        int[] loadjelly = msystem.LoadUserData();
        // The balance checked is always index 2, whatever TakePriceType is; TakePriceType only
        // chooses which balance ChangeUserData reduces.
        int pricetype = loadjelly[2];
        if(IAP)
        {
            // An IAP press credits GetMoney here without charging anything.
            GameObject.Find("main").GetComponent<ingame>().ChangeUserData(GetMoney, true, GetMoneyType,false);
        }
        else
        {
            // When the balance is too low, nothing happens and no sound or alert is given.
            if(pricetype >= TakePrice)
            {
               GameObject.Find("main").GetComponent<ingame>().ChangeUserData(TakePrice, false, TakePriceType,false);
               GameObject.Find("main").GetComponent<ingame>().ChangeUserData(GetMoney, true, GetMoneyType,false);
            }
        }
        
	}
	
}
