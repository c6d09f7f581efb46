/*
 * Builds the seed list for one pot. LoadSeedItem keeps the shown seed rows whose pot is 0 or this
 * pot, reloads user data, and calls SetSeedItemsInfo. That method binds the n-th kept row to the
 * n-th child of ListPanel. A slot's usability comes from CheckCondition, plus stock for pricetype
 * 0 seeds, and is pushed into its setseedinvenBtn with the item id. Leftover children are hidden,
 * the grid is repositioned and the FSM receives "ok".
 */
using System;
using System.Collections.Generic;

using OwlCodeExtensions;
using UnityEngine;

public class setseedinvenWin : MonoBehaviour
{

    /// <summary>
    /// ListPanel's children are the prebuilt slots, and their count caps how many seeds can appear.
    /// </summary>
    public GameObject ListPanel;
    public GameObject ConfirmMsg;
    /// <summary>
    /// Kept rows are keyed 0..n-1 in list order. getudata is the user data array read by the pot
    /// condition, and useok is indexed by slot.
    /// </summary>
    Dictionary<int, Dictionary<string, string>> seedDB;
    int[] getudata;
    bool[] useok;
    int potID;
    public void LoadSeedItem(int pot)
    {
        this.potID = pot;
        Dictionary<int, Dictionary<string, string>> orgSeedDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("seeditemList", "show", "1");
        seedDB = new Dictionary<int, Dictionary<string, string>>();

        // Keys are renumbered densely because SetSeedItemsInfo reads seedDB[k] by slot index:
        // matching source keys 0, 3 and 7 become 0, 1 and 2.
        int sinkey = 0;

        foreach ( KeyValuePair<int, Dictionary<string, string>> orgseed in orgSeedDB )
        {
            if ( orgseed.Value[ "pot" ] == "0" || orgseed.Value[ "pot" ] == this.potID.ToString() )
            {
                seedDB.Add( sinkey, orgseed.Value );
                sinkey++;
            }
        }

        // Must be loaded before SetSeedItemsInfo, because CheckCondition reads it for condition
        // "3".
        getudata = msystem.LoadUserData();
        SetSeedItemsInfo();
    }

    void CloseWin()
    {
        // Plays the cancel sound and destroys the whole window along with its slots.
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
        Destroy(this.gameObject);
    }

    public void SetSeedItemsInfo()
    {
        GameObject[] itemArray = new GameObject[ListPanel.transform.childCount];
        // Sized to the slot count, not the seed count, so a seed past the last child is never
        // shown.
        useok = new bool[itemArray.GetLength(0)];

        Color unableColor = new Color(1f, 1f, 1f, 0.15f);
        Color enableColor = new Color(1f, 1f, 1f, 1f);
        // Both text colors hold the same value, so a locked seed is marked only by its icon alpha
        // of 0.15.
        Color unableText = new Color(0.8509804f, 1f, 0.9960784f, 1f);//color : d9fffe
        Color enableText = new Color(0.8509804f, 1f, 0.9960784f, 1f);

        for (int k = 0; k < itemArray.GetLength(0); k++)
        {
            if (k < seedDB.Count)
            {
                // Same pot test as LoadSeedItem; a row failing it hides its slot.
                if (seedDB[k]["pot"] == "0" || seedDB[k]["pot"] == potID.ToString())
                {
                    useok[k] = false;
                    itemArray[k] = ListPanel.transform.GetChild(k).gameObject;

                    setseedinvenBtn seedBtn = itemArray[k].GetComponent<setseedinvenBtn>();
                    seedBtn.SeedItemID = seedDB[k]["id"].ToInt();
                    seedBtn.SeedPotNo = seedDB[k]["pot"];

                    GameObject nameobj = itemArray[k].transform.FindChild("itemName").gameObject;
                    GameObject discriptobj = itemArray[k].transform.FindChild("discript").gameObject;
                    GameObject countobj = itemArray[k].transform.FindChild("time").gameObject;
                    GameObject coinicon = itemArray[k].transform.FindChild("coinicon").gameObject;
                    GameObject sojiobj = itemArray[k].transform.FindChild("count").gameObject;
                    GameObject badge = itemArray[k].transform.FindChild("badge").gameObject;
                    GameObject itemIcon = itemArray[k].transform.FindChild("itemicon").gameObject;

                    // Turns back on the parts that the empty-stock and locked branches below
                    // switch off.
                    coinicon.SetActiveRecursively(true);
                    countobj.SetActiveRecursively(true);
                    sojiobj.SetActiveRecursively(true);
                    badge.SetActiveRecursively(true);
                    itemIcon.GetComponent<UISprite>().color = enableColor;

                    UISysFontLabel nametext = nameobj.GetComponent<UISysFontLabel>();
                    UISysFontLabel discripttext = discriptobj.GetComponent<UISysFontLabel>();
                    UILabel sojitext = sojiobj.GetComponent<UILabel>();
                    UILabel countxt = countobj.GetComponent<UILabel>();
                    UISprite coinIconSprite = coinicon.GetComponent<UISprite>();
                    UISprite itemIconSprite = itemIcon.GetComponent<UISprite>();

                    sojitext.text = msystem.GetShopItemCount(seedDB[k]["id"].ToInt()).ToString();

                    itemIconSprite.spriteName = seedDB[k]["iconsprite"];
                    itemIconSprite.MakePixelPerfect();

                    // A currency-priced seed is usable once its condition holds, even with no
                    // stock, since setseedinvenBtn can buy it. A pricetype 0 seed also needs at
                    // least one in stock.
                    if (seedDB[k]["pricetype"] != "0")
                    {// pricetype 이 0이 아니면 내집 씨앗 으로 판단
                        // The name loaded here stays on a locked slot; only a usable slot gets the
                        // row's own name below.
                        nametext.Text = msystem.TextLoad(15);
                        if (CheckCondition(k))
                        {
                            useok[k] = true;
                        }
                    }
                    else
                    {
                        nametext.Text = msystem.TextLoad(25);// 0이면 황금씨앗으로 판단
                        if (CheckCondition(k) && msystem.GetShopItemCount(seedDB[k]["id"].ToInt()) > 0)
                        {
                            useok[k] = true;
                        }
                    }

                    if (msystem.GetShopItemCount(seedDB[k]["id"].ToInt()) <= 0)
                    {//인벤토리에 수량이 없는 경우 개수 표시 비표시
                        sojiobj.SetActiveRecursively(false);
                        badge.SetActiveRecursively(false);
                    }

                    // The button reads this flag on tap to choose between the alert and the buy or
                    // install path.
                    ListPanel.transform.GetChild(k).gameObject.GetComponent<setseedinvenBtn>().useOk = useok[k];
                    if (useok[k])
                    {
                        coinIconSprite.alpha = 1f;
                        // Pricetype "1" and "2" each pick a coin sprite; any other value hides the
                        // icon through alpha.
                        if (seedDB[k]["pricetype"] == "1")
                        {
                            coinIconSprite.spriteName = "UI_coin_so";
                        }
                        else if (seedDB[k]["pricetype"] == "2")
                        {
                            coinIconSprite.spriteName = "UI_eru_so";
                        }
                        else
                        {
                            coinIconSprite.alpha = 0f;
                        }

                        // Row text stores line breaks as the two characters "/n".
                        discripttext.Text = seedDB[k]["discript_2"].Replace("/n", System.Environment.NewLine);
                        discripttext.color = enableText;
                        nametext.Text = seedDB[k]["name"];

                        if(seedDB[k]["price"]!="0")
                        {
                            countxt.text = seedDB[k]["price"];
                        }
                        else
                        {
                            countxt.text = string.Empty;
                        }
                    }
                    else
                    {
            
                        discripttext.Text = seedDB[k]["discript_1"].Replace("/n", System.Environment.NewLine);
                        discripttext.color = unableText;
                        itemArray[k].transform.FindChild("itemicon").gameObject.GetComponent<UISprite>().color = unableColor;

                        coinicon.SetActiveRecursively(false);
                        countobj.SetActiveRecursively(false);
                    }

                    // With hide "0", a seed without stock vanishes entirely even when usable; any
                    // other value keeps it listed.
                    if (seedDB[k]["hide"] == "0" && msystem.GetShopItemCount(seedDB[k]["id"].ToInt()) <= 0)
                    {
                        ListPanel.transform.GetChild(k).gameObject.SetActiveRecursively(false);
                    }

                }
                else
                {
                    ListPanel.transform.GetChild(k).gameObject.SetActiveRecursively(false);
                }
            }
            else
            {

                ListPanel.transform.GetChild(k).gameObject.SetActiveRecursively(false);
            }
        }

        // Runs after every slot has been shown or hidden.
        ListPanel.GetComponent<UIGrid> ().Reposition();

        this.GetComponent<PlayMakerFSM>().Fsm.Event("ok");
    }
    void BuyOk()
    {
        Debug.Log("BuyOK");
    }


    /// <summary>
    /// Returns false for any condition code other than "0" to "3". A "condi_count" of "null" means
    /// zero checks, so codes 1 and 2 then pass. The loops check every entry without stopping early.
    /// </summary>
    bool CheckCondition(int slotID)
    {
        bool result = false;

        int checkNo = 0;
        int checkType = 0;
        int checkNoCorr = 0;
        int condiCount = 0;
        if (seedDB[slotID]["condi_count"] != "null")
        {
            condiCount = Convert.ToInt32(seedDB[slotID]["condi_count"]);
        }
        switch (seedDB[slotID]["condition"])
        {
            case "0"://default로 준비하기로
                result = true;
                break;
            case "1"://도감을 모아야 사용가능
                result = true;
                for (int k = 1; k <= condiCount; k++)
                {
                    checkNo = Convert.ToInt32(seedDB[slotID]["condi_" + k]);
                    // Numbers above 2000 use book type 1 minus 2000, and all others use type 0
                    // minus 1000. So 2015 gives type 1 index 15, 1007 gives type 0 index 7, and
                    // exactly 2000 gives type 0 index 1000.
                    if (checkNo > 2000)
                    {
                        checkType = 1;
                        checkNoCorr = 2000;
                    }
                    else
                    {
                        checkType = 0;
                        checkNoCorr = 1000;
                    }
                    if (msystem.LoadBookData(checkType, checkNo - checkNoCorr) <= 0)//-안해도 검색되지만 1000의 자릿수가 버려지기 때문에 -1000해줌
                    {//하나라도 미획득한 불새가 있으면
                        result = false;
                    }
                }
                break;
            case "2"://이벤트 클리어해야 사용가능
                result = true;
                for (int k = 1; k <= condiCount; k++)
                {
                    checkNo = Convert.ToInt32(seedDB[slotID]["condi_" + k]);
                    // Every listed event must pass for the seed to be usable.
                    if (!msystem.CheckEvent(3, checkNo))//매니저(3번타입)에서해당이벤트 호출
                    {
                        result = false;
                    }
                }
                break;
            case "3":
                result = true;
                // The pot number plus 2 indexes user data: for pot 1, the value at index 3 must
                // reach condi_1.
                checkNo = Convert.ToInt32(seedDB[slotID]["pot"]);
                if (getudata[checkNo + 2] < Convert.ToInt32(seedDB[slotID]["condi_1"]))//getudata의 a2,a3,a4와 pot번호가 2씩차이나므로 pot번호+2
                {
                    result = false;
                }
                break;
        }

        return result;
    }


    void SeedEnd()
    {
        // Destroys the info panel held in the FSM's "flowerInfoPanel" variable, if there is one,
        // before closing this window.
        GameObject flowerinfo = this.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("flowerInfoPanel").Value;
        if (flowerinfo != null)
        {
            Destroy(flowerinfo);
        }
        CloseWin();
    }

    /// <summary>
    /// Called by setseedinvenBtn before it raises "buySeed" or "install".
    /// </summary>
    public void ConfirmWin(string msg)
    {
        ConfirmMsg.GetComponent<UISysFontLabel>().Text = msg;
    }
}
