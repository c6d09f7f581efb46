/*
 * Handles one row of the mail list, where pressing the button claims the mail's attachment through
 * a server request picked by itemType: 1 for currency and 2 for shop items. mail_main fills the
 * public fields and mailPanel, and every request goes through the HttpRequester_ForStructure on
 * mailPanel. On success the reward is credited, a get-item alert is shown and the list is
 * requested again. Sync result codes instead fetch fresh currency or inventory values, or just
 * reload the list. A failed connection hides the connection indicator and shows an alert.
 */
using UnityEngine;

public class mail_list : MonoBehaviour {

    public int mailid;
    public int itemid;
    public int itemType;
    public int itemCount;
    /// <summary>
    /// True once the attachment has been taken; the button then does nothing.
    /// </summary>
    public bool itemrecv;

    public GameObject mailPanel;

    string get_item_msg;


    /// <summary>
    /// Set when an item claim is sent, so that a later inventory sync in GetItemData asks for the
    /// same item.
    /// </summary>
    string returnitemkey;
    string returnitemid;
    void GetMailBtn()
    {
        if (!itemrecv)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();

            // A mailid of 0 marks an empty row set by mail_main, so text 176 is shown instead of
            // sending a request.
            if (mailid == 0)
            {
                GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(176, null);
            }
            else
            {
                // The indicator is hidden by Fail_Connection, or by mail_main once the list is
                // loaded again.
                GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
                GetAttachItem();
            }
        }
    }
    void GetAttachItem()
    {
        if (itemType == 1)
        {
            string url = Memory.Instance.serverUrl + "ajax_RecvMailForCurrency.aspx";

            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();

            dic.Add("user_key", Memory.Instance.userkey);
            dic.Add("uuid", Memory.Instance.uuid);
            dic.Add("mail_key", mailid.ToString());

            // All three amounts are always sent, and only the one matching itemid gets itemCount.
            // For example, a STAR mail with count 5 sends money 0, star 5 and heart 0.
            int money = 0;
            int star = 0;
            int heart = 0;

            switch (itemid)
            {
                case (int)ItemType.COIN:
                    money = itemCount;
                    break;
                case (int)ItemType.STAR:
                    star = itemCount;
                    break;
                case (int)ItemType.HEART:
                    heart = itemCount;
                    break;
            }

            dic.Add("money", money.ToString());
            dic.Add("star", star.ToString());
            dic.Add("heart", heart.ToString());

            dic.Add("item_id", itemid.ToString());
            dic.Add("item_count", itemCount.ToString());

            mailPanel.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<RecvMailForCurrencyResult>(url, dic, GetRewardMoney, Fail_Connection);
        }
        else if (itemType == 2)
        {
            string url = Memory.Instance.serverUrl + "ajax_RecvMailForItem.aspx";

            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();

            dic.Add("user_key", Memory.Instance.userkey);
            dic.Add("uuid", Memory.Instance.uuid);
            dic.Add("mail_key", mailid.ToString());


            returnitemkey = Memory.Instance.LoadShopItem.GetTableKey(itemid).ToString();
            returnitemid = itemid.ToString();
            dic.Add("item_table_key", Memory.Instance.LoadShopItem.GetTableKey(itemid).ToString());
            dic.Add("item_id", itemid.ToString());
            dic.Add("item_count", itemCount.ToString());
            mailPanel.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<RecvMailForItemResult>(url, dic, GetRewardItems, Fail_Connection);

        }

    }

    void GetRewardMoney(RecvMailForCurrencyResult result)
    {
        switch (result.result)
        {
            case (int)GlobalConsts.ErrorNumber.Success:
                // The server values are passed with indices 1, 2 and 8 for money, star and heart.
                // These are the same slots GetUserDataResult writes in the saved user data.
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, true, 1, false);
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, true, 2, false);
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.heart, true, 8, false);
                // This alert uses the mail's own itemid and itemCount with kind 1, while
                // GetRewardItems uses the ids returned in the result with kind 2.
                get_item_msg = msystem.GetItemString(1, itemid, itemCount.ToString());
                GameObject.Find("main").gameObject.GetComponent<ingame>().ShowGetItemAlert(get_item_msg);
                mailPanel.GetComponent<mail_main>().ShowList();
                break;
            // A currency sync code replaces the local money, star and heart with the server's
            // values instead of crediting the reward.
            case (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY:
                GetUserData();
                break;
            case (int)GlobalConsts.ErrorNumber.NEED_SNYC_MAIL:
                GetMailData();
                break;
        }

    }


    void GetRewardItems(RecvMailForItemResult result)
    {
        switch (result.result)
        {
            case (int)GlobalConsts.ErrorNumber.Success:
                msystem.SetShopItem(result.item_id, true, result.item_count);
                get_item_msg = msystem.GetItemString(2, result.item_id, result.item_count.ToString());
                GameObject.Find("main").gameObject.GetComponent<ingame>().ShowGetItemAlert(get_item_msg);
                mailPanel.GetComponent<mail_main>().ShowList();
                break;
            // The saved returnitemkey and returnitemid pick which inventory entry is fetched
            // again.
            case (int)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY:
                GetItemData();
                break;
            case (int)GlobalConsts.ErrorNumber.NEED_SNYC_MAIL:
                GetMailData();
                break;
        }

    }

    void GetUserData()
    {
        string url = Memory.Instance.serverUrl + "ajax_GetCurrency.aspx";

        System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();

        dic.Add("user_key", Memory.Instance.userkey);
        dic.Add("uuid", Memory.Instance.uuid);
        mailPanel.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetCurrencyResult>(url, dic, GetUserDataResult, Fail_Connection);

    }

    void GetUserDataResult(GetCurrencyResult result)
    {
        // Loads the saved user data array, overwrites only slots 1, 2 and 8 with the server
        // values, and saves it back, so every other slot keeps its local value.
        int[] userdata = msystem.LoadUserData();
        userdata[1] = result.money;
        userdata[2] = result.star;
        userdata[8] = result.heart;
        
        msystem.SaveUserData(userdata);
        // Text 339 is shown after either kind of sync, and then the list is requested again.
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339,null);
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
        mailPanel.GetComponent<mail_main>().ShowList();
    }

    void GetItemData()
    {
        string url = Memory.Instance.serverUrl + "ajax_GetInventoryValue.aspx";

        System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();

        dic.Add("user_key", Memory.Instance.userkey);
        dic.Add("uuid", Memory.Instance.uuid);
        dic.Add("item_table_key",returnitemkey);
        dic.Add("item_id", returnitemid);
        mailPanel.GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetInventoryResult>(url, dic, GetItemDataResult, Fail_Connection);

    }

    void GetItemDataResult(GetInventoryResult result)
    {
        // Writes the server's item count for that item id into the local inventory.
        msystem.SetInventory(result.item_id,result.item_count);
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
        mailPanel.GetComponent<mail_main>().ShowList();
    }


    void GetMailData()
    {
        mailPanel.GetComponent<mail_main>().ShowList();
    }


    /// <summary>
    /// Shared failure callback for every request in this class; result and msg are not read.
    /// </summary>
    void Fail_Connection(int result, string msg)
    {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
    }
}
