/*
 * Handles a tap on one seed slot; setseedinvenWin fills SeedItemID, SeedPotNo and useOk
 * beforehand. A locked seed only plays an alert, and an owned seed shows the install confirmation.
 * An unowned seed priced in a currency either opens the shop or hands balance, price and currency
 * to the list window's FSM for purchase.
 */
using UnityEngine;
using OwlCodeExtensions;
using System.Collections.Generic;
using System;

public class setseedinvenBtn : MonoBehaviour
{

    /// <summary>
    /// Set per slot by setseedinvenWin.SetSeedItemsInfo. useOk stays false unless that pass finds
    /// the seed usable.
    /// </summary>
    public int SeedItemID;
    public string SeedPotNo;
    public bool useOk = false;
    Dictionary<int, Dictionary<string, string>> seedDB;
    GameObject AlertWin;

    void UseSeedItem()
    {
        UseSeedItemOk();
    }

    void UseSeedItemOk()
    {
        ingame thisgame = GameObject.Find("main").gameObject.GetComponent<ingame>();
        // The instantiated seed list window must exist, since its FSM receives the chosen item and
        // the follow-up event.
        GameObject setSeed = GameObject.Find("seedList(Clone)").gameObject;
        seedDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("seeditemList", "id", SeedItemID.ToString());
        int itemcount = msystem.GetShopItemCount(SeedItemID);
        if (useOk)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
            setSeed.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("shopItemID").Value = SeedItemID;
            // With no stock and pricetype 0, nothing more happens after the sound and the item id.
            if (itemcount <= 0)
            {
                // pricetype also indexes the user data array. With pricetype 1, price 300 and 250
                // held at index 1, GoShop(1) runs.
                int pricetype = System.Convert.ToInt32(seedDB[0]["pricetype"]);
                int itemprice = System.Convert.ToInt32(seedDB[0]["price"]);
                if (pricetype != 0)
                {
                    int[] getudata = msystem.LoadUserData();
                    if (getudata[pricetype] < itemprice)
                    {
                        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
                        thisgame.GoShop(pricetype);
                    }
                    else
                    {
                        setSeed.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("soji").Value = getudata[pricetype];
                        setSeed.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("price").Value = itemprice;
                        setSeed.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt("cointype").Value = pricetype;
                        setSeed.GetComponent<setseedinvenWin>().ConfirmWin(msystem.TextLoad(29));//인벤토리에 해당 씨앗이 없음,구매직후일부러 텍스트찾지말기
                        setSeed.GetComponent<PlayMakerFSM>().Fsm.Event("buySeed");
                    }
                }
            }
            else if (itemcount > 0)
            {
                setSeed.GetComponent<setseedinvenWin>().ConfirmWin(msystem.TextLoad(30));//인벤토리에 해당 씨앗이 있음,구매직후일부러 텍스트찾지말기
                setSeed.GetComponent<PlayMakerFSM>().Fsm.Event("install");
            }
        }
        else
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            thisgame.Alert(27, null);
        }
    }

}
