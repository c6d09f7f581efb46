/*
 * A detail panel for one month-seed shop item that can be bought as a timed effect. ShowPanel
 * reads the item row from "month_seeditem" and its seed row from "month_seed", then fills the
 * panel's icon, texts, price and mandrake lists. It also checks cool-time slot 3 to see whether
 * this same item is still running; if so, it hides the price and shows a countdown that Update
 * refreshes each frame and closes when it expires. Buying follows a set order: AcceptSeedItem
 * checks the balance and opens the confirm box, ConfirmItem sends the request, and
 * ChangeSeedCoolTimeAccept stores the new time, charges the price and returns to shop category 3.
 * All of these read the priceType, priceValue, setitemid, itemcooltime and loadRainTime values
 * that ShowPanel stores.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class shop_detail : MonoBehaviour {

	
	public GameObject shopMain;
	public GameObject icon;
	public GameObject itemname;
	public GameObject itemdis;
	public GameObject price_icon;
	public GameObject price_value;
	public GameObject mlist_normal;
	public GameObject mlist_rare;
    public GameObject timeshow;
    public GameObject confirmWin;
    public GameObject confirmMsg;
    public GameObject priceFrame;
    private string setitemid;
    private int priceType;
    private int priceValue;
    private string itemcooltime;
    private bool useItem;
    /// <summary>
    /// The slot-3 cool-time record, where index 2 is parsed as the end time and index 3 is compared
    /// with the item id. It stays null until a ShowPanel call finds a record.
    /// </summary>
    private string[] loadRainTime;
    
    private tk2dSpriteCollectionData col_wf;
    
	static Dictionary<string, int> bo;
	
	
	public void ShowPanel(int itemid)
	{
        // Reset so that a panel reused for another item does not keep the previous item's
        // countdown running in Update.
        useItem = false;
        confirmWin.SetActiveRecursively(false);
		Dictionary<int, Dictionary<string, string>> shopItemData = OwlDataAssetManager.Instance.FindData("month_seeditem","id",itemid.ToString());
		Dictionary<int, Dictionary<string, string>> monthData = OwlDataAssetManager.Instance.FindData("month_seed","id",shopItemData[0]["seed_id"].ToString());
		
		setitemid = shopItemData[0]["id"];
		itemcooltime = shopItemData[0]["time"];
		// The "time" field is in seconds and is cut to whole days by integer division; 604800
		// gives 7, and 100000 gives 1.
		int loadday = shopItemData[0]["time"].ToInt() / 60 / 60 / 24;
		timeshow.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(315).Replace("/d",loadday.ToString());
		
		if(msystem.LoadCoolTime(3)!=null)
		{
			loadRainTime = msystem.LoadCoolTime(3);
			System.DateTime EndTime = System.DateTime.Parse(loadRainTime[2]);
			System.DateTime ComPare = System.DateTime.Now;
			System.TimeSpan comTime = EndTime- ComPare;
			// The countdown applies only when the stored end lies in the future and belongs to
			// this same item.
			if(comTime.TotalSeconds > 0 && loadRainTime[3] == setitemid)
			{
				useItem = true;
				// Hours come from TotalHours, so they can exceed 24; 1 day 2 h 3 min 4 s is shown
				// as "26:03:04".
				timeshow.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(313).Replace("/t",string.Format("{0:d2}:{1:d2}:{2:d2}", (int)comTime.TotalHours, comTime.Minutes, comTime.Seconds));
			}
		}
		
		if(useItem)
		{
			priceFrame.SetActiveRecursively(false);
		}
		else
		{
			priceFrame.SetActiveRecursively(true);
		}
		
		col_wf=Memory.Instance.wild_flower_collection as tk2dSpriteCollectionData;
		
		tk2dBaseSprite seedsprite = icon.GetComponent<tk2dBaseSprite>();
        seedsprite.SwitchCollectionAndSprite(col_wf, 0);
        seedsprite.spriteId = seedsprite.GetSpriteIdByName(monthData[0]["flower_sprite"]);
		
		itemname.GetComponent<UISysFontLabel>().Text = shopItemData[0]["name"];
		itemdis.GetComponent<UISysFontLabel>().Text = shopItemData[0]["discript_2"].Replace("/n",System.Environment.NewLine);
		
		// Price type "1" uses the coin icon and "2" the other currency icon; any other value
		// leaves priceType and the icon as they were.
		switch(shopItemData[0]["price_type"])
		{
			case "1":
			priceType = 1;
			price_icon.GetComponent<UISprite>().spriteName = "UI_coin_so";
			break;
			
			case "2":
			priceType = 2;
			price_icon.GetComponent<UISprite>().spriteName = "UI_eru_so";
			break;	
		}
		priceValue = shopItemData[0]["price"].ToInt();
		price_value.GetComponent<UILabel>().text = shopItemData[0]["price"];
		
		tk2dSpriteCollectionData man_col=Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;
		// The seed row's mid_1 to mid_3 map to grid children 0 to 2. An id of "0" hides both the
		// normal and the rare slot, and this method never shows them again.
		for (int m = 1; m <= 3; m ++) {
				int loadintmn = m-1;
				int mid = monthData[0]["mid_"+m].ToInt();
		 		if(monthData[0]["mid_"+m]!="0")
				{
					
					tk2dBaseSprite normalsprite = mlist_normal.transform.GetChild(loadintmn).gameObject.GetComponent<tk2dBaseSprite>();
					tk2dBaseSprite raresprite = mlist_rare.transform.GetChild(loadintmn).gameObject.GetComponent<tk2dBaseSprite>();
					
					normalsprite.SwitchCollectionAndSprite(man_col, 0);
					raresprite.SwitchCollectionAndSprite(man_col, 0);
					
					// A positive book entry (list 0 normal, list 1 rare) shows the mandrake's own
					// sprite; otherwise an empty placeholder is shown.
					if(msystem.LoadBookData(0,mid)>0)
					{
						normalsprite.spriteId = normalsprite.GetSpriteIdByName(OwlDataAssetManager.Instance.GetDataById("mandrakeList","sprite_normal",mid.ToString()));
					}
					else
					{
						normalsprite.spriteId = normalsprite.GetSpriteIdByName("Book_icon_empty");
					}
						
					if(msystem.LoadBookData(1,mid)>0)
					{
						raresprite.spriteId = raresprite.GetSpriteIdByName(OwlDataAssetManager.Instance.GetDataById("mandrakeList","sprite_rare",mid.ToString()));
					}
					else
					{
						raresprite.spriteId = raresprite.GetSpriteIdByName("Book_icon_empty_r");
					}
						
				}
				else
				{
					mlist_normal.transform.GetChild(loadintmn).gameObject.SetActiveRecursively(false);
					mlist_rare.transform.GetChild(loadintmn).gameObject.SetActiveRecursively(false);
				}
		}
		
		
		// The grids are repositioned so that the hidden slots leave no gaps.
		mlist_normal.GetComponent<UIGrid>().repositionNow = true;
		mlist_rare.GetComponent<UIGrid>().repositionNow = true;
		
		    confirmMsg.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(318).Replace("/s",shopItemData[0]["name"]);
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();	
			GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
		
		
		
	}
	
	void Update()
	{
         if(useItem)
        {
            // The end time is parsed again on every frame while the item is active.
            System.DateTime EndTime = System.DateTime.Parse(loadRainTime[2]);
			System.DateTime ComPare = System.DateTime.Now;
			System.TimeSpan comTime = EndTime- ComPare;
			if(comTime.TotalSeconds > 0 && loadRainTime[3] == setitemid)
			{
				timeshow.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(313).Replace("/t",string.Format("{0:d2}:{1:d2}:{2:d2}", (int)comTime.TotalHours, comTime.Minutes, comTime.Seconds));
			}  
            else
            {
                // On expiry the panel closes itself and the shop redraws category 3.
                closeWin();
            }      
        }       
	}
	
	
	private void closeWin()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		shopMain.GetComponent<shopmain>().ViewCate3();
		GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
	}
    
    private void closeConfirm()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
        confirmWin.SetActiveRecursively(false);
	}
    
    private void AcceptSeedItem()
    {
        
         // The balance is looked up by priceType (1 or 2), the same index that ChangeUserData
         // later reduces. A shortfall shows alert 7 or 8 to match the currency.
         if(msystem.LoadUserData()[priceType] >= priceValue)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
            confirmWin.SetActiveRecursively(true);
        }
        else
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(priceType+6,null);
        } 
    }
    
    
    #region ChangeSeedCoolTime
    private void ConfirmItem()
    {   
         GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
         ChangeSeedCoolTime(); 
    }
    
    private void ChangeSeedCoolTime()
    {
        string url = Memory.Instance.serverUrl+"ajax_ChangeCoolTimeInfo_v2.aspx";
		var data = new Dictionary<string, string>();
		data.Add("user_key", Memory.Instance.userkey);
        data.Add("uuid", Memory.Instance.uuid);
		data.Add("id",3.ToString());
        data.Add("item_id",setitemid);
        // The key category is EXPIRE_TIME when the stored slot-3 record belongs to this item, and
        // ITEM_ID otherwise, including when no record was loaded.
        if(loadRainTime != null && loadRainTime[3] == setitemid)
        {
            data.Add("key_category",((int)ChangeCoolTimeKeyCategoryType.EXPIRE_TIME).ToString());
        }
        else
        {
            data.Add("key_category",((int)ChangeCoolTimeKeyCategoryType.ITEM_ID).ToString());
        }
        // Only the currency selected by priceType carries the price; the other is sent as 0. With
        // any other priceType, neither field is added.
        if(priceType == 1)
        {
            data.Add("money",priceValue.ToString());
            data.Add("star",0.ToString());
        }
        else if(priceType == 2)
        {
            data.Add("money",0.ToString());
            data.Add("star",priceValue.ToString());
        }
        // "endtime" is the item's raw duration in seconds, not a date.
        data.Add("endtime",itemcooltime);
       
    	GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ChangeCoolTimeInfoResult>(url,data,ChangeSeedCoolTimeAccept,Fail_ChangeSeedCoolTime);
    }
    
    private void Fail_ChangeSeedCoolTime(int result,string message)
    {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);
    }
    
     private void ChangeSeedCoolTimeAccept(ChangeCoolTimeInfoResult result)
    {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        if(result.is_success)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().UseCoinSE();
            // The returned endtime is stored in both time fields of the record.
            msystem.SaveCoolTimeFromServer(result.id,result.endtime.ToString(),(result.endtime).ToString(),result.item_id.ToString());
            // The local balance drops by the panel's own priceValue, not by an amount from the
            // server.
            GameObject.Find("main").GetComponent<ingame>().ChangeUserData(priceValue, false, priceType,false);
            GameObject.Find("main").GetComponent<ingame>().Alert(320,null);
        }
        else
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
		    GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);
        }
        // Success and failure both close the panel and redraw category 3.
        shopMain.GetComponent<shopmain>().ViewCate3();
		GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
    }
    #endregion
}
