/*
 * Runs an in-game shop panel. It loads a flower sprite bundle, fetches the shop catalogue from the
 * server and fills reusable item slots for the current category, or fills a separate monthly-seed
 * grid from local data tables. StartShop starts the chain (consume reset, bundle load, ConnectDB,
 * GetShopInfo), and the ViewCate handlers later redraw from the cached catalogue without fetching
 * again. A purchase goes BuyItem (confirm window), then ConfirmItem, then a store purchase or a
 * direct call in ProcessChangeMoney, then BuyItemComplete. Success, failure and resync paths all
 * end in CheckBlockUser and CheckAD, which refresh the labels and hide the connection indicator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlCodeExtensions;

public class shopmain : MonoBehaviour {

    public GameObject bankItemList, confirmWin, alertWin;
    public GameObject CateMenu;
    public GameObject heartPointObj, watercountObj;
    public GameObject list_panel_1;
   	public GameObject list_panel_2;
    private tk2dTextMesh _cointext;
	private tk2dTextMesh _erutext;
    public GameObject seedDetailPanel, getMandrakePanel;
    /// <summary>
    /// Analytics event name. StartShop sets it to a template, ConfirmItem fills its "/p"
    /// placeholder in place before a store purchase, and EndIAP logs it. It is reset only in
    /// StartShop.
    /// </summary>
    private string FlurryName;
    /// <summary>
    /// Sprite collection used by the month-seed icons. It is assigned only in LoadWildFlowerEnd, so
    /// ShowMonthSeed needs that method to have run on this instance.
    /// </summary>
    private tk2dSpriteCollectionData col_wf;
    

    /// <summary>
    /// Keeps the loaded bundle so that a later LoadWildFlowerStart on this instance skips loading
    /// and goes straight to ConnectDB.
    /// </summary>
    private AssetBundle get_AssetBundle_WF;
    /// <summary>
    /// Catalogue from the last successful fetch. ShowShopList filters it, and ProcessChangeMoney
    /// sends its version.
    /// </summary>
    private ShopList getShopDB;
    /// <summary>
    /// Store id of the item being bought. ConfirmItem sets it, and ProcessChangeMoney sends it even
    /// for purchases paid with in-game currency.
    /// </summary>
    private string setIAPID;
    /// <summary>
    /// Rows of the current category, keyed by their 0-based position in the filtered list. It is
    /// rebuilt on every ShowShopList, so a slot's shopItemId only matches the list drawn last.
    /// </summary>
    private Dictionary<int, Dictionary<string, string>> ShopDataALL;
    private Dictionary<string, string> ShopData;
    /// <summary>
    /// Set only in BuyItem, to the table key and id of item 140. GetItemData sends them to refresh
    /// that one inventory entry.
    /// </summary>
    private string returnitemkey;
    private string returnitemid;

    /// <summary>
    /// Counts failures reported to Fail_Connection. It is reset only in StartShop, so failures add
    /// up across purchases.
    /// </summary>
    private int connect_count;

    /// <summary>
    /// Entry point. It resets the pending consumes and the log name template, then starts the
    /// bundle load, which continues into ConnectDB and the catalogue fetch.
    /// </summary>
    public void StartShop()
    {
        connect_count = 0;
        ResetConsumeAll();

        FlurryName = "IAP_/p_ANDROID";
        //wild flower
        LoadWildFlowerStart();
    }

    private void ResetConsumeAll()
    {
        // The target object and the handler methods are given to the helper as strings. Renaming
        // the object or these methods means changing the strings here too.
        GetComponent<CD_IAPHelper>().ConsumeAllItems("shopPanel(Clone)", "ResultConsumeAll", "EndConsumeAll");
    }

    void ResultConsumeAll(string data)
    {
    }

    void ResultConsumeEnd(string data)
    {
    }

    private void GetUserData()
    {
        // Index 8 of the saved user data is the same value that ProcessChangeMoney sends as
        // "Heart". The second label shows the stock count of the watering pot shop slot.
        heartPointObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(77) + " " + msystem.LoadUserData()[8];
        watercountObj.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(61) + " " + msystem.GetShopItemCount(Memory.Instance.WateringPotSlotID);
    }

    private void LoadWildFlowerStart()
    {
        // The bundle is loaded only once per instance. When it is already stored, col_wf keeps the
        // value set by the earlier load.
        if (get_AssetBundle_WF == null)
        {
            GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Wild_Flower_v2.unity3d", LoadWildFlowerEnd);
        }
        else
        {
            ConnectDB();
        }
    }

    void LoadWildFlowerEnd(AssetBundle tmp_AssetBundle)
    {
        // Loads the sprite collection and then one atlas texture and one material per collection
        // texture. For 2 textures it loads "atlas0", "atlas0 material", "atlas1" and "atlas1
        // material", in that order, into lists shared through Memory.
        Memory.Instance.wild_flower_collection = tmp_AssetBundle.Load("wildflower_v2", typeof(tk2dSpriteCollectionData));
        col_wf = Memory.Instance.wild_flower_collection as tk2dSpriteCollectionData;
        Memory.Instance.wild_flower_atlas = new List<object>();
        Memory.Instance.wild_flower_mat = new List<object>();
        for (int i = 0; i < col_wf.textures.GetLength(0); i++)
        {
            Memory.Instance.wild_flower_atlas.Add(tmp_AssetBundle.Load(string.Format("atlas{0}", i)));
            Memory.Instance.wild_flower_mat.Add(tmp_AssetBundle.Load(string.Format("atlas{0} material", i)));
        }

        // The bundle is stored only after its assets are loaded, and ConnectDB follows, so the
        // catalogue is fetched only once the sprites exist.
        get_AssetBundle_WF = tmp_AssetBundle;


        ConnectDB();
    }

    public void UnloadBundle()
    {
        if (get_AssetBundle_WF != null)
        {
            //UnLoad
            get_AssetBundle_WF.Unload(true);
        }
    }


    /// <summary>
    /// Posts the device uuid. A structured ShopList reply goes to GetShopInfo, and any failure goes
    /// to Fail_GetShopInfo.
    /// </summary>
    void ConnectDB()
    {
        string url = Memory.Instance.serverUrl + "ajax_GetShopInfo.aspx";
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uuid", Memory.Instance.uuid);
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ShopList>(url, form, GetShopInfo, Fail_GetShopInfo);
    }

    void Fail_GetShopInfo(int result, string msg)
    {
        // Retries at once, with no counter or delay, for as long as the request keeps failing.
        ConnectDB();
    }

    void GetShopInfo(ShopList result)
    {
        getShopDB = result;
        // shopCate lives in Memory and persists between openings. Category 3 draws the month-seed
        // grid, and every other value draws the catalogue list.
        switch (Memory.Instance.shopCate)
        {
            case 3:
                ShowMonthSeed();
                break;
            default:
                ShowShopList();
                break;
        }


    }

    /// <summary>
    /// Shows the catalogue panel, filters getShopDB into ShopDataALL for the selected category, and
    /// fills the slots under bankItemList in order. Slots beyond the number of rows stay hidden.
    /// </summary>
    private void ShowShopList()
    { 
        list_panel_1.SetActiveRecursively(true);
        list_panel_2.SetActiveRecursively(false);

        GetUserData();

        GetComponent<PlayMakerFSM>().Fsm.Event("reflash");

        CateMenu.GetComponent<shopcatemenu>().StartCategory();

        // Categories 3 and 4, or any unlisted value, leave selTab at 0. In that case only rows
        // whose get_type is 0 are listed.
        int selTab = 0;
        switch (Memory.Instance.shopCate)
        {
            case 0:
                selTab = (int)ItemType.STAR;
                break;
            case 1:
                selTab = (int)ItemType.HEART;
                break;
            case 2:
                selTab = (int)ItemType.COIN;
                break;
            case 5:
                selTab = (int)ItemType.WATERINGCAN;
                break;
        }

        int dataCount = 0;

        ShopDataALL = new Dictionary<int, Dictionary<string, string>>();

        // Only matching rows get consecutive keys. For example, with get_types [1, 2, 1] and
        // selTab 1, the first row becomes key 0 and the third becomes key 1.
        for (int i = 0; i < getShopDB.shopInfos.Count; i++)
        {

            // A new dictionary is made for every row, even ones that are not added. This keeps
            // each added row distinct inside ShopDataALL.
            ShopData = new Dictionary<string, string>();

            if (selTab == getShopDB.shopInfos[i].get_type)
            {
                ShopData.Add("icon", getShopDB.shopInfos[i].icon);
                ShopData.Add("get_type", getShopDB.shopInfos[i].get_type.ToString());
                ShopData.Add("get_value", getShopDB.shopInfos[i].get_value.ToString());
                ShopData.Add("discript", getShopDB.shopInfos[i].description);
                ShopData.Add("price_type", getShopDB.shopInfos[i].price_type.ToString());
                ShopData.Add("price_value", getShopDB.shopInfos[i].price_android.ToString());
                ShopData.Add("dc", getShopDB.shopInfos[i].dc.ToString());
                ShopData.Add("show_new", getShopDB.shopInfos[i].show_new.ToString());
                ShopData.Add("iap_id", getShopDB.shopInfos[i].iap_id);

                ShopDataALL.Add(dataCount, ShopData);
                dataCount++;
            }
        }
        //---------------------------------------------------------
        int childCount = bankItemList.transform.childCount;
        // Slot i shows row i. With 5 child slots and 3 rows, slots 3 and 4 end up inactive.
        for (int i = 0; i < childCount; i++)
        {
            int dataIndex = i;

            GameObject item_obj = bankItemList.transform.GetChild(i).gameObject;

            // The slot is deactivated and then, when it has data, reactivated recursively. This
            // turns every child part back on before the logo and discount checks below hide some
            // of them.
            item_obj.SetActiveRecursively(false);

            if (dataIndex < ShopDataALL.Count)
            {
                item_obj.SetActiveRecursively(true);
                UISprite itemIcon = item_obj.transform.FindChild("icon").gameObject.GetComponent<UISprite>();
                itemIcon.spriteName = ShopDataALL[dataIndex]["icon"];
                itemIcon.MakePixelPerfect();

                int tmp_itemTextId = 0;
                // Picks the text id for the unit label from get_type. An unmatched type leaves the
                // id at 0, and TextLoad(0) is used.
                if (ShopDataALL[dataIndex]["get_type"] == "1")
                {
                    tmp_itemTextId = 75;

                }
                else if (ShopDataALL[dataIndex]["get_type"] == "2")
                {
                    tmp_itemTextId = 76;
                }
                else if (ShopDataALL[dataIndex]["get_type"] == "8")
                {
                    tmp_itemTextId = 77;
                }
                else if (ShopDataALL[dataIndex]["get_type"] == "140")
                {
                    tmp_itemTextId = 61;
                }
                // The literal "/n" in the description becomes a line break, and the amount follows
                // in brackets. For example, "Big/npack" with get_value 100 becomes "Big", a new
                // line "pack", then "(100 " plus the text of id 75 and ")" for get_type 1.
                string tmp_desc = ShopDataALL[dataIndex]["discript"].Replace("/n", System.Environment.NewLine) + System.Environment.NewLine + "(" + ShopDataALL[dataIndex]["get_value"] + " " + msystem.TextLoad(tmp_itemTextId) + ")";
                item_obj.transform.FindChild("item").gameObject.GetComponent<UISysFontLabel>().Text = tmp_desc;

                //new logo
                if (ShopDataALL[dataIndex]["show_new"] == "0")
                {
                    item_obj.transform.FindChild("new_logo").gameObject.SetActiveRecursively(false);
                }
                // A dc of "0" hides both the sale badge and the discount label. Any other value is
                // shown with a percent sign, so "20" becomes "20%".
                if (ShopDataALL[dataIndex]["dc"] == "0")
                {
                    item_obj.transform.FindChild("sale_logo").gameObject.SetActiveRecursively(false);
                    item_obj.transform.FindChild("discount").gameObject.SetActiveRecursively(false);
                }
                else
                {
                    item_obj.transform.FindChild("discount").gameObject.GetComponent<UISysFontLabel>().Text = ShopDataALL[dataIndex]["dc"] + "%";
                }
                // Only price types 0, 1 and 2 set an icon. Any other value keeps whatever sprite
                // the reused slot had before.
                if (ShopDataALL[dataIndex]["price_type"] == "1")
                {
                    item_obj.transform.FindChild("price_icon").GetComponent<UISprite>().spriteName = "UI_coin_so";
                }
                else if (ShopDataALL[dataIndex]["price_type"] == "2")
                {
                    item_obj.transform.FindChild("price_icon").GetComponent<UISprite>().spriteName = "UI_eru_so";
                }
                else if (ShopDataALL[dataIndex]["price_type"] == "0")
                {
                    item_obj.transform.FindChild("price_icon").GetComponent<UISprite>().spriteName = "UI_cash_so";
                }
                item_obj.transform.FindChild("price_icon").GetComponent<UISprite>().MakePixelPerfect();
                
                item_obj.transform.FindChild("price").gameObject.GetComponent<UILabel>().text = ShopDataALL[dataIndex]["price_value"];
                // Stores the row key on the slot. BuyItem and ConfirmItem use this key to look up
                // the row in ShopDataALL.
                item_obj.GetComponent<shopItemList>().shopItemId = dataIndex;

                item_obj.GetComponent<shopItemList>().buycheck = true;

            }
        }
        //---------------------------------------------------------
        bankItemList.GetComponent<UIGrid>().repositionNow = true;
	
		// Sets the spring target of the scrolling item list to y 25 and enables the spring, so the
		// list moves to that position on each redraw.
		transform.FindChild("panel").gameObject.transform.FindChild("itemList").gameObject.GetComponent<SpringPanel>().target.y = 25f;
		transform.FindChild("panel").gameObject.transform.FindChild("itemList").gameObject.GetComponent<SpringPanel>().enabled = true;
		GetComponent<PlayMakerFSM>().Fsm.Event("view");
        
				
		// Hides the connection indicator that the ViewCate handlers or the fetch flow showed.
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();

    }

    /// <summary>
    /// Fills the month-seed grid from local rows marked show "1" instead of from the server
    /// catalogue. Child 0 is the get-mandrake slot, and the seed rows go into the later children.
    /// </summary>
    private void ShowMonthSeed()
    {
        CateMenu.GetComponent<shopcatemenu>().StartCategory();

        list_panel_1.SetActiveRecursively(false);
        list_panel_2.SetActiveRecursively(true);
        GetUserData();

        bool bIsProcess = false;
        string tmp_itemid = "0";
        // Cool-time slot 3 holds a date string at index 2 and an item id at index 3.
        if (msystem.LoadCoolTime(3) != null)
        {
            string[] tmp_cool_time = msystem.LoadCoolTime(3);
            DateTime ct = DateTime.Parse(tmp_cool_time[2]);
            DateTime dt = DateTime.Now;
            TimeSpan sp = ct - dt;
            // A purchase counts as in progress while the stored time is still in the future and
            // the stored id is not "0". For example, an end time ten minutes ahead with id "7"
            // marks the slot whose row id is "7".
            if (sp.TotalSeconds > 0 && tmp_cool_time[3] != "0")
            {
                bIsProcess = true;
                tmp_itemid = msystem.LoadCoolTime(3)[3];
            }
        }

 
        GameObject dataGrid = list_panel_2.transform.FindChild("itemList").gameObject.transform.FindChild("grid").gameObject;
        Dictionary<int, Dictionary<string, string>> tmp_ShopData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("month_seeditem", "show", "1");

        // The setting is read from index 0, so a missing "bbopki_mandrake" row throws here. When
        // the value is "0", child 0 (the get-mandrake slot, which the loop below skips) is hidden.
        if (OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "bbopki_mandrake")[0]["value"] == "0")
        {
            dataGrid.transform.GetChild(0).gameObject.SetActiveRecursively(false);
        }

        int dataIndex = 0;
        // Child i shows row i-1. With 6 children and 3 rows, children 1 to 3 are filled and
        // children 4 and 5 are hidden.
        for (int i = 1; i < dataGrid.transform.childCount; i++)
        {
            GameObject item_obj = dataGrid.transform.GetChild(i).gameObject;
            
            dataIndex = i - 1;

            if (dataIndex < tmp_ShopData.Count)
            {
                item_obj.SetActiveRecursively(true);
                GameObject icon = item_obj.transform.FindChild("icon").gameObject;
                GameObject item_name = item_obj.transform.FindChild("item_name").gameObject;
                GameObject item_dis = item_obj.transform.FindChild("item_dis").gameObject;
                GameObject new_logo = item_obj.transform.FindChild("new_logo").gameObject;
                GameObject sale_logo = item_obj.transform.FindChild("sale_logo").gameObject;
                GameObject discount = item_obj.transform.FindChild("discount").gameObject;
                GameObject priceObj = item_obj.transform.FindChild("price").gameObject;
                GameObject price_icon = item_obj.transform.FindChild("price_icon").gameObject;
                GameObject accept = item_obj.transform.FindChild("accept").gameObject;

                // The row id is stored on the slot as an int for the purchase and detail handlers.
                item_obj.GetComponent<shop_monthseedslot>().itemid = tmp_ShopData[dataIndex]["id"].ToInt();

                tk2dBaseSprite icon_sprite = icon.GetComponent<tk2dBaseSprite>();
                // Switching to col_wf first lets the following lookup find the flower sprite name
                // inside that collection.
                icon_sprite.SwitchCollectionAndSprite(col_wf, 0);

                // The sprite name comes from the "flower_sprite" column of the month_seed row
                // named by this item's seed_id.
                icon_sprite.spriteId = icon_sprite.GetSpriteIdByName(OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "flower_sprite", tmp_ShopData[dataIndex]["seed_id"]));

                if (tmp_ShopData[dataIndex]["show_new"] == "0")
                {
                    new_logo.SetActiveRecursively(false);
                }


                if (tmp_ShopData[dataIndex]["dc"] == "0")
                {
                    sale_logo.SetActiveRecursively(false);
                    discount.SetActiveRecursively(false);
                }
                else
                {
                    discount.GetComponent<UISysFontLabel>().Text = tmp_ShopData[dataIndex]["dc"] + "%";
                }


                // The in-progress item shows the accept mark in place of its price, and its
                // buyitem flag is not set.
                if (bIsProcess && tmp_itemid == tmp_ShopData[dataIndex]["id"])
                {
                    priceObj.SetActiveRecursively(false);
                    price_icon.SetActiveRecursively(false);
                    accept.SetActiveRecursively(true);
                }
                else
                {
                    accept.SetActiveRecursively(false);

                    // Only price types 1 and 2 set an icon here. Other values keep the slot's
                    // earlier sprite.
                    if (tmp_ShopData[dataIndex]["price_type"] == "1")
                    {
                        price_icon.GetComponent<UISprite>().spriteName = "UI_coin_so";
                    }
                    else if (tmp_ShopData[dataIndex]["price_type"] == "2")
                    {
                        price_icon.GetComponent<UISprite>().spriteName = "UI_eru_so";
                    }
                    price_icon.GetComponent<UISprite>().MakePixelPerfect();

                    
                    item_obj.GetComponent<shop_monthseedslot>().buyitem = true;
                }

                // The price text is written even when the price is hidden for the in-progress
                // item.
                priceObj.GetComponent<UILabel>().text = tmp_ShopData[dataIndex]["price"];
                item_dis.GetComponent<UISysFontLabel>().Text = tmp_ShopData[dataIndex]["discript_1"].Replace("/n", System.Environment.NewLine);
                item_name.GetComponent<UISysFontLabel>().Text = tmp_ShopData[dataIndex]["name"];
                
            }
            else
            {
                item_obj.SetActiveRecursively(false);
            }

        }
        dataGrid.GetComponent<UIGrid>().repositionNow = true;

        GetComponent<PlayMakerFSM>().Fsm.Event("view");
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
    }

    /// <summary>
    /// Opens a confirm window for the row at shopItemid in ShopDataALL. It also records item 140 as
    /// the inventory entry to refresh if the purchase later fails and a resync runs.
    /// </summary>
    public void BuyItem(int shopItemid, GameObject shopItem)
    {
        returnitemkey = Memory.Instance.LoadShopItem.GetTableKey(140).ToString();
        returnitemid = "140";

        int tmp_itemTextId = 0;
        if (ShopDataALL[shopItemid]["get_type"] == "1")
        {
            tmp_itemTextId = 75;

        }
        else if (ShopDataALL[shopItemid]["get_type"] == "2")
        {
            tmp_itemTextId = 76;
        }
        else if (ShopDataALL[shopItemid]["get_type"] == "8")
        {
            tmp_itemTextId = 77;
        }
        else if (ShopDataALL[shopItemid]["get_type"] == "140")
        {
            tmp_itemTextId = 61;
        }
        // Uses the same description and amount text as the slot, followed by a blank line and the
        // text of id 6.
        string alertMsg = ShopDataALL[shopItemid]["discript"].Replace("/n", System.Environment.NewLine) + System.Environment.NewLine + "(" + ShopDataALL[shopItemid]["get_value"] + " " + msystem.TextLoad(tmp_itemTextId) + ")";
        alertMsg += System.Environment.NewLine + System.Environment.NewLine + msystem.TextLoad(6);

        // Clones the confirmWin prefab at a fixed position. The chosen slot is handed to that
        // window's FSM through the "itemSlot" variable.
        GameObject AlertWin = (GameObject)Instantiate(confirmWin, new Vector3(2720f, 480f, -320f), Quaternion.identity);
        AlertWin.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>().Text = alertMsg;

        AlertWin.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("itemSlot").Value = shopItem;
        AlertWin.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
    }

    void ConfirmBtn()
    {

        confirmWin.GetComponent<PlayMakerFSM>().Fsm.Event("buy");
    }

    void CloseWindow()
    {
        GetComponent<PlayMakerFSM>().Fsm.Event("hide");
    }

    /// <summary>
    /// Performs the purchase for a slot chosen in the confirm window. It reads the row again by the
    /// slot's shopItemId, so the current ShopDataALL must be the list that slot was filled from.
    /// </summary>
    public void ConfirmItem(GameObject shopItem)
    {

        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        int shopItemId = shopItem.GetComponent<shopItemList>().shopItemId;
        
        setIAPID = ShopDataALL[shopItemId]["iap_id"];
        
        int get_type, get_value, price_type, price_value;
        get_type = Convert.ToInt32(ShopDataALL[shopItemId]["get_type"]);
        get_value = Convert.ToInt32(ShopDataALL[shopItemId]["get_value"]);
        price_type = Convert.ToInt32(ShopDataALL[shopItemId]["price_type"]);
        price_value = Convert.ToInt32(ShopDataALL[shopItemId]["price_value"]);
        string itemName = string.Empty;

        // Maps get_type to the name used in the analytics event. An unmatched type leaves the name
        // empty.
        switch (get_type)
        {
            case 140:
                itemName = "water";
                break;
            case 8:
                itemName = "heart";
                break;
            case 2:
                itemName = "star";
                break;
            case 1:
                itemName = "coin";
                break;
        }
        // Price type 0 is paid through the store helper, and its result goes to the named handler
        // methods.
        if (price_type == 0)
        {
            // For example, get_value 100 and "coin" turn the template into "IAP_100_coin_ANDROID".
            // After that the placeholder is gone until StartShop resets the field.
            FlurryName = FlurryName.Replace("/p", get_value.ToString() + "_" + itemName);
            
            GetComponent<CD_IAPHelper>().Purchase(setIAPID, "shopPanel(Clone)", "PurchasingEventHandler", "PurchasingCancelHandler", "DummyBtn");
        }
        else
        {
            // The price type doubles as the index of the matching balance in the user data. For
            // example, price_type 1 with a balance of 50 and a price of 100 fails this check and
            // shows alert 7.
            if (msystem.LoadUserData()[price_type] >= price_value && msystem.LoadUserData()[price_type] > 0)
            {
                ProcessChangeMoney(null);
            }
            else
            {
                GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();                
                GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(price_type + 6, null);
            }
        }
    }

    /// <summary>
    /// Logs the event and sends the store token on to the server purchase call.
    /// </summary>
    void EndIAP(string IAPToken)
    {
        scr_Flurry.WriteLogEvent(FlurryName);
        ProcessChangeMoney(IAPToken);
    }

    /// <summary>
    /// Hides the indicator, and either branch shows alert 205.
    /// </summary>
    void CancelIAP(string result)
    {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        if (result == "2")
        {
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(205, null);
        }
        else
        {
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(205, null);
        }
    }

    /// <summary>
    /// Posts the purchase with the client's current balances and the catalogue version, so
    /// getShopDB must already be loaded. A null or empty token sends no receipt fields.
    /// </summary>
    void ProcessChangeMoney(string token)
    {
        string url = Memory.Instance.serverUrl + "ajax_Purchase.aspx";
        Dictionary<string, string> form = new Dictionary<string, string>();

        form.Add("ID", Memory.Instance.userid);
        form.Add("UUID", Memory.Instance.uuid);
        form.Add("UserKey", Memory.Instance.userkey);

        //Heart, Star, Money 
        form.Add("Star", msystem.LoadUserData()[2].ToString());
        form.Add("Heart", msystem.LoadUserData()[8].ToString());
        form.Add("Money", msystem.LoadUserData()[1].ToString());

        form.Add("ShopVersion", getShopDB.m_Version);
        form.Add("DeviceType", "1");
        form.Add("IAPID", setIAPID);
        if (!string.IsNullOrEmpty(token))
        {
            // The token must contain a ';'. For "abc;123", the receipt is "abc" and the order id
            // is "123", and with no ';' the read of datas[1] throws.
            string[] datas = token.Split(';');
            form.Add("ReceiptToken", datas[0]);
            form.Add("OrderId", datas[1]);
        }

        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<PurchaseInfo>(url, form, BuyItemComplete, Fail_ProcessChangeMoney);
    }

    /// <summary>
    /// Result 1 shows alert 339 and refetches the catalogue. Any other failure resets pending
    /// consumes and starts the currency and inventory resync.
    /// </summary>
    void Fail_ProcessChangeMoney(int result, string msg)
    {
        if (result == 1)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);
            ConnectDB();
        }
        else
        {
            ResetConsumeAll();

            SyncDataNow();
        }
    }

    /// <summary>
    /// On success it removes the payment and adds the merchandise locally, then runs the block
    /// check. On failure it alerts and resyncs. Both outcomes reset pending consumes afterwards.
    /// </summary>
    void BuyItemComplete( PurchaseInfo result)
    {
        if (result.m_Result == (int)E_STATUS_TYPE.SUCCESS)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(78, null);

            // Watering cans are counted as a shop item, and other types as user data. A payment
            // type of NONE changes no balance.
            if (result.m_PaymentType == ItemType.WATERINGCAN)
            {
                msystem.SetShopItem((int)ItemType.WATERINGCAN, false, result.m_PaymentAmount);                
            }
            else if (result.m_PaymentType != ItemType.NONE)
            {
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.m_PaymentAmount, false, (int)result.m_PaymentType, false);
            }

            if (result.m_MerchandiseType == ItemType.WATERINGCAN)
            {
                msystem.SetShopItem((int)ItemType.WATERINGCAN, true, result.m_MerchandiseAmount);
            }
            else
            {
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.m_MerchandiseAmount, true, (int)result.m_MerchandiseType, false);
            }

            CheckBlockUser();
        }
        else
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(123, null);

            SyncDataNow();
        }

        ResetConsumeAll();
    }


    //---------------------------------------------------------
    //block check function
    void CheckBlockUser()
    {
       
        // Posts the uuid and receives only a result code in ResultBlockUser.
        string url = Memory.Instance.serverUrl + "ajax_CheckValidate.aspx";
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uuid", Memory.Instance.uuid);
        GetComponent<HttpRequester_ForStructure>().Request_None_Data(url, form, ResultBlockUser);            
    }

    void ResultBlockUser(int result, string message)
    {    
        // Code 201 clears the user key and loads the "update" scene with "start" as the next
        // scene. Any other code continues to CheckAD.
        if (result == 201)
        {
            Memory.Instance.toScene = "start";
            Memory.Instance.userkey = null;
            Application.LoadLevelAsync("update");
        }
        else
        {
            CheckAD();
        }
    }

    void CheckAD()
    {
       

        // The server check runs only while ShowAD is true. Otherwise the labels are refreshed and
        // the indicator is hidden at once.
        if (msystem.ShowAD() == true)
        {
            string url = Memory.Instance.serverUrl + "ajax_CheckUsedPayment.aspx";
            Dictionary<string, string> form = new Dictionary<string, string>();
            form.Add("user_key", Memory.Instance.userkey);
            form.Add("uuid", Memory.Instance.uuid);
            // Reads the first "delete_AD_overall" setting row. A missing row makes the index 0
            // read throw.
            form.Add("payment", OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "delete_AD_overall")[0]["value"]);
            GetComponent<HttpRequester_ForStructure>().Request_For_Structured<CheckUsedPayment>(url, form, ResultCheckAd, Fail_Connection);
        }
        else
        {
            GetUserData();
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
            GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        }
    }

    void ResultCheckAd(CheckUsedPayment result)
    {
        // Results 2 and 3 both call SaveAD. Every result then refreshes the labels and hides the
        // indicator.
        if (result.result == 3)
        {
            msystem.SaveAD();
        }
        else if (result.result == 2)
        {
            msystem.SaveAD();
        }

        GetUserData();
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowUserData();
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
    }


    /// <summary>
    /// Every failure retries through SyncDataNow, whichever request failed. The fifth failure since
    /// StartShop clears the user key and loads the "update" scene.
    /// </summary>
    void Fail_Connection(int result, string msg)
    {
        ++connect_count;
        if (connect_count < 5)
        {

            SyncDataNow();
        }
        else
        {
            Memory.Instance.toScene = "start";
            Memory.Instance.userkey = null;
            Application.LoadLevelAsync("update");
        }
    }

    /// <summary>
    /// First step of the resync. Fetched balances go to GetUserDataResult, which then refreshes the
    /// inventory in GetItemData.
    /// </summary>
    void SyncDataNow()
    {
        string path = Memory.Instance.serverUrl + "ajax_GetCurrency.aspx";
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("user_key", Memory.Instance.userkey);
        form.Add("uuid", Memory.Instance.uuid);

        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetCurrencyResult>(path, form, GetUserDataResult, Fail_Connection);
    }

    void GetUserDataResult(GetCurrencyResult result)
    {
        int[] UserData = msystem.LoadUserData();

        // Only coin, star and heart are overwritten. The other entries of the saved array are
        // kept.
        UserData[(int)ItemType.COIN] = result.money;
        UserData[(int)ItemType.STAR] = result.star;
        UserData[(int)ItemType.HEART] = result.heart;
        
        msystem.SaveUserData(UserData);


        GetItemData();
    }

    void GetItemData()
    {
        string path = Memory.Instance.serverUrl + "ajax_GetInventoryValue.aspx";
        Dictionary<string, string> form = new Dictionary<string, string>();

        form.Add("user_key", Memory.Instance.userkey);
        form.Add("uuid", Memory.Instance.uuid);
        // These values are set only in BuyItem, so they refer to item 140.
        form.Add("item_table_key", returnitemkey);
        form.Add("item_id", returnitemid);


        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<GetInventoryResult>(path, form, GetItemDataResult, Fail_Connection);
    }


    /// <summary>
    /// Saves the returned count and shows alert 339, then continues into the same block and ad
    /// checks as a successful purchase.
    /// </summary>
    void GetItemDataResult(GetInventoryResult result)
    {
        msystem.SetInventory(result.item_id, result.item_count);

        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(339, null);

        CheckBlockUser();
    }
   

    void ViewCate0()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        // The category handlers redraw from the cached getShopDB without a new server request.
        Memory.Instance.shopCate = 0;
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        ShowShopList();
    }
    // HEART
    void ViewCate1()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();

        // Heart and month-seed categories open only when their setting row holds "1". Otherwise
        // alert 319 is shown and shopCate stays unchanged.
        if (OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "shop_heart_open")[0]["value"] == "1")
        {
            Memory.Instance.shopCate = 1;
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            ShowShopList();
        }
        else
        {
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(319, null);
        }


    }

    void ViewCate2()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        Memory.Instance.shopCate = 2;
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        ShowShopList();
    }
    // Month seed
    public void ViewCate3()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();

        if (OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "shop_newseed_open")[0]["value"] == "1")
        {
            Memory.Instance.shopCate = 3;
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            ShowMonthSeed();
        }
        else
        {
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(319, null);
        }

    }

    void ViewCate4()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        // Category 4 has no entry in ShowShopList's switch, so it lists rows with get_type 0.
        Memory.Instance.shopCate = 4;
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        ShowShopList();
    }
    // watering can
    void ViewCate5()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        Memory.Instance.shopCate = 5;
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        ShowShopList();
    }

    /// <summary>
    /// Shows the indicator and opens a seed detail panel. The panel gets this object as shopMain
    /// and the slot's item id.
    /// </summary>
    public void ShowSeedDetail(int itemid)
    { 
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        GameObject AlertWin = (GameObject)Instantiate(seedDetailPanel, new Vector3(2400f, 0, -350), Quaternion.identity);
        shop_detail t_shopdetail = AlertWin.GetComponent<shop_detail>();
        t_shopdetail.shopMain = gameObject;
        t_shopdetail.ShowPanel(itemid);
    }
    //------------------------------------------------------

    void OpenAdPopcorn()
    {
        Debug.Log("OpenAdPopcorn");
        // Opens the offer wall through the attached component. The two handlers below only log,
        // and the success handler also shows alert 253.
        GetComponent<scr_AdPopcorn>().OpenWall();
    }

    void ResultSendAdPopcornClose()
    {
        Debug.Log("AdPopcornClose");
    }

    void ResultSendAdPopcornSucc()
    {
        Debug.Log("AdPopcornComplete");
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(253, null);
    }

    void OpenGetMandrake()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        // Clones the get-mandrake prefab at a fixed position and calls its ShowWin.
        GameObject AlertWin = (GameObject)Instantiate(getMandrakePanel, new Vector3(2720f, 480f, -270f), Quaternion.identity);
        AlertWin.GetComponent<get_mandrake_pot>().ShowWin();
    }
}
