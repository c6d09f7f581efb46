/*
 * Receives purchase, cancel, price-list and consume callbacks and forwards each payload unchanged
 * by SendMessage to a component on the same GameObject, mostly shopmain.
 */
using System;
using UnityEngine;

[Serializable]
public class PurchaseResult : MonoBehaviour
{
	public virtual void PurchasingEventHandler( object Data )
	{
		GetComponent("shopmain").SendMessage("EndIAP",Data);
	}

	public virtual void PurchasingCancelHandler( object Data )
	{
		GetComponent("shopmain").SendMessage("CancelIAP",Data);
	}

	public virtual void GetShopPrice( object Data )
	{
		GetComponent("shopmain").SendMessage("ShowShopItem",Data);
	}

	public virtual void GetShopPriceStartScene( object Data )
	{
		// The start-scene price list goes to app_start instead of shopmain.
		GetComponent("app_start").SendMessage("SetIAPList",Data);
	}

	public virtual void ResultConsumeAll( object Data )
	{
		GetComponent("shopmain").SendMessage("ResultConsumeAll",Data);
	}

	public virtual void EndConsumeAll( object Data )
	{
		// Forwarded under a different method name, ResultConsumeEnd.
		GetComponent("shopmain").SendMessage("ResultConsumeEnd",Data);
	}
}
