/*
 * Runs the info window for a growing flower. It counts down to dTime, sizes a gauge, shows
 * HH:MM:SS, and lets the player spend watering pots or star on the timer. ShowStart must run
 * first: it caches the gauge, the label, the PlayMaker FSM and the main ingame component, then
 * reads the watering pot stock and builds the slider. Watering posts the chosen count and rewrites
 * local flower times from the reply. SetSeedFlowerData stores nTime as the flower's time and posts
 * a zero reduce request paid with takeEru. Outcomes reach the FSM as events such as closeWin, use,
 * water and reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class flowergrowcomplete : MonoBehaviour
{
    private tk2dSlicedSprite _gagebar;
    private UISysFontLabel _timeTxt;

    /// <summary>
    /// nTime and rTime are shared. ShowWaterItemWin and Update refresh them, and SetSeedFlowerData
    /// saves nTime, so it holds the time of the last refresh.
    /// </summary>
    private System.DateTime nTime;
    private System.TimeSpan rTime;

    public int tTime; // 식물 생성 시간
    public System.DateTime dTime; // 식물이 다 완성되는 시간
    public GameObject alertWindow;

    public int flowerid;

    public int flowertype;

    private int usereru;

    public GameObject timebar;
    public GameObject timeTxt;
    public GameObject SelectTitleTxt;

    public int getttime;
    
    /// <summary>
    /// Update only ticks while this is true. Completion, closing and server replies clear it.
    /// </summary>
    public bool showWin;

    ///
    /// Inventry
    ///
    public GameObject seedInvenWin;
    public GameObject WaterCounTxt;

    public GameObject invenBtn;
    public GameObject waterCountWin;

    GameObject SliderObj;
    
    ingame _ingame;
    
    PlayMakerFSM behavior;
    
    /// <summary>
    /// useWaterItemCount is set by WateringFlowerComplete and read again by the request and its
    /// reply handler.
    /// </summary>
    int useWaterItemCount;
    int waterpotItem_count;
    /// <summary>
    /// Last drawn seconds value, so the label is rewritten only when it changes.
    /// </summary>
    string prevTime;
    private int takeEru;
    
    public void ShowStart() {
        _gagebar = timebar.GetComponent<tk2dSlicedSprite>();
        _timeTxt = timeTxt.GetComponent<UISysFontLabel>();
        
        behavior = gameObject.GetComponent<PlayMakerFSM>();
        _ingame = GameObject.Find("main").gameObject.GetComponent<ingame>();
		// GetWaterPotCount ends by sending showWin to the FSM, so the window opens only after the
		// caches above are set.
		GetWaterPotCount();
    }
    
    public void ShowInvenBtn(){
    
        var activeData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "seed_inven_open");
		
        // Only the first matching setting row is read. The button shows when its value is anything
        // but "0" and flowertype is not 2.
        if(activeData[0]["value"]!="0" && flowertype!=2)
        {
            invenBtn.SetActiveRecursively(true);
        }else{
            invenBtn.SetActiveRecursively(false);
        }
        
    }
    
	
	public void SelectTitle(string flowerNumber) {
		
		// flowerNumber is 1-based, with four flowers to each group. For example 6 gives
		// group ceil(6/4)=2 and position 6-4=2, so the title reads "<group 2 name>-2".
		double tempV = System.Convert.ToDouble(flowerNumber);
		
		int tempV2 = (int)System.Math.Ceiling(tempV/4);
        int PreFlowerId = System.Convert.ToInt32(flowerNumber) - ((tempV2-1)*4);
		string titleName = msystem.TextLoad(tempV2);
		
		SelectTitleTxt.GetComponent<UISysFontLabel>().Text = titleName + "-" + PreFlowerId;
    }

   
    public void GetWaterPotCount()
    {
		waterpotItem_count = msystem.GetShopItemCount(Memory.Instance.WateringPotSlotID);
		WaterCounTxt.GetComponent<UILabel>().text = waterpotItem_count.ToString();
        
        ShowWaterItemWin();
    }
    
    void CloseWin() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
        gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
    }
    
    void CloseWindow() {
        showWin = false;
        Destroy(gameObject);
    }
    
    void Update()
    {
        // 1초마다 시간이 갱신되도록 한다.
        if(showWin){
            nTime = System.DateTime.Now;
            rTime = dTime - nTime;
            
            // Reaching zero closes through the FSM rather than destroying directly. Clearing
            // prevTime makes a later countdown redraw at once.
            if (rTime.TotalSeconds <= 0) //complete
            {
                _timeTxt.Text = "00:00:00";
                showWin = false;
                prevTime = string.Empty;
                GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
                behavior.Fsm.Event("closeWin");
                
                
            }else{
                // The gauge width ranges from 18 to 450 and grows as time passes.
                float gageMaxWidth = 310 + 140;
                float gageMinWidth = 18;
                
                // Consumed width is remaining whole seconds over tTime, scaled to 450. For
                // example, tTime 600 with 150 s left gives (int)(0.25*450) = 112, so the bar is
                // 450-112 = 338 wide.
                int tempDriveTime =  (int)(System.Math.Floor(rTime.TotalSeconds) / System.Convert.ToSingle(tTime) * gageMaxWidth);
                float timePercen = gageMaxWidth - tempDriveTime;
                
                
                
                
                // The lower clamp holds the bar at 18 right after planting, or whenever remaining
                // time exceeds tTime.
                if(timePercen < gageMinWidth){
                    timePercen = gageMinWidth;
                }else if(timePercen > gageMaxWidth){
                    timePercen = gageMaxWidth;
                }
                _gagebar.dimensions = new Vector2(timePercen,_gagebar.dimensions.y);
                // Redrawing only when the seconds pair changes means about one rewrite per second
                // despite running every frame. TimeSpan.Hours drops whole days, so 1 day 2 h 5 min
                // reads 02:05:xx.
                if (prevTime != string.Format("{0:d2}", rTime.Seconds)) {
                    string changeH = string.Format("{0:d2}",rTime.Hours);
                    string changeM = string.Format("{0:d2}",rTime.Minutes);
                    string changeS = string.Format("{0:d2}",rTime.Seconds);
                    _timeTxt.Text = changeH + ":" + changeM + ":" + changeS;
                    prevTime = string.Format("{0:d2}", rTime.Seconds);
                }
            }
        }
    
    }
    
    public void SetSeedFlowerData() {
        // By position in SaveFlowerTime: [0] mandrake id, [1] rarity, [2] seed type, [3] end time
        // scalar, [4] the pot key sent as pod_key.
        int[] getmandinfo = msystem.LoadMidInFlower(flowerid);
        
        // The local time is written before the request, so it is stored whether or not the server
        // call succeeds.
        msystem.SaveFlowerTime(getmandinfo[4].ToString(),flowerid.ToString(),nTime.ToString(),getmandinfo[0],getmandinfo[1],getmandinfo[2],getmandinfo[3].ToString());
        
        string url = Memory.Instance.serverUrl + "ajax_ReduceTime_v2.aspx";
        Dictionary<string, string> postVars = new Dictionary<string, string>();
        
        postVars.Add("user_key",Memory.Instance.userkey);
        postVars.Add("uuid",Memory.Instance.uuid);
        // Type 2 with zero reduce_time pays with star (takeEru). The watering request uses type 3
        // instead.
        postVars.Add("reduce_time","0");
        postVars.Add("type","2");
        postVars.Add("pod_key",getmandinfo[4].ToString());
        postVars.Add("star",takeEru.ToString());
        
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ReduceTimeResult>(url,postVars,SeedFlowerData,Fail_SetSeedFlowerData);
    }
    
    void Fail_SetSeedFlowerData(int result, string message) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
    }
    
    void SeedFlowerData(ReduceTimeResult reduce) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        
        if(reduce.is_success){
            
            // Only the star balance, index 2, is taken from the reply.
            _ingame.ChangeUserData(reduce.star, false, 2, false);
            
            behavior.Fsm.Event("use");
            showWin = false;
            
        
        }else {
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
        }
    }


    

    private void ShowWaterItemWin()
    {
        SliderObj =  waterCountWin.transform.FindChild("slider").gameObject;
        GameObject WaterButtons = waterCountWin.transform.FindChild("waterinfo").gameObject;
        
        nTime = System.DateTime.Now;
        
        rTime = dTime - nTime;
        int allItemCount = 0;
        // One pot per started 10 minutes left, e.g. 25 minutes gives ceil(2.5) = 3; holding 2 caps
        // it at 2 below. Time already past gives zero or less.
        allItemCount = (int)(System.Math.Ceiling(rTime.TotalMinutes / 10) * 1);
        
        if (allItemCount > waterpotItem_count)
        {
            allItemCount = waterpotItem_count;
        }
        
        
        // Without pots the slider is hidden; with pots the waterinfo buttons are hidden instead.
        if (waterpotItem_count > 0){
            
            WaterButtons.SetActiveRecursively(false);
            
            GameObject gameObj =  SliderObj.transform.FindChild("countShow").gameObject;
            watering_use_text countText = gameObj.GetComponent<watering_use_text>();
            
            countText.MaxHave = allItemCount;
            countText.ShowCount(0f);
            
            GameObject tempObj;
            tempObj = SliderObj.transform.FindChild("select_count").gameObject;
            // Steps are count + 1 so slider positions map to 0..allItemCount pots.
            // WateringFlowerComplete inverts this mapping.
            tempObj.GetComponent<UISlider>().numberOfSteps = allItemCount + 1;
            tempObj.GetComponent<UISlider>().sliderValue = 0f;
            
            
            tempObj = SliderObj.transform.FindChild("btn_full").gameObject.transform.FindChild("Label").gameObject;
            tempObj.GetComponent<UISysFontLabel>().Text = allItemCount.ToString();
        }else{
            SliderObj.SetActiveRecursively(false);
        }
        gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
    }
    
    private void SetWaterItemFull() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        
        GameObject selectCount = SliderObj.transform.FindChild("select_count").gameObject;
        selectCount.GetComponent<UISlider>().sliderValue = 1f;
    }
    
    
    private void WateringFlowerComplete()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        GameObject selectCount = SliderObj.transform.FindChild("select_count").gameObject;
        // Count is (steps - 1) times slider value, rounded; e.g. 4 steps at 0.666 gives
        // round(1.998) = 2.
        int maxCount = selectCount.GetComponent<UISlider>().numberOfSteps - 1;
        float currentCount = selectCount.GetComponent<UISlider>().sliderValue;
        
        useWaterItemCount = Mathf.RoundToInt(maxCount * currentCount);
        // No pots held gives alert 64, and pots held with none selected gives alert 129. Only a
        // positive count shows the overlay and sends the request.
        if(waterpotItem_count > 0){
            if (useWaterItemCount > 0)
            {
                GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            
                WateringFlowerSave();
            }else {
                GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
                _ingame.Alert(129, null);
            }
        }else {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            _ingame.Alert(64,null);
        }
    }
    

    public void WateringFlowerSave()
    {
        int[] getmandinfo = msystem.LoadMidInFlower(flowerid);
        string url = Memory.Instance.serverUrl + "ajax_ReduceTime_v2.aspx";
        Dictionary<string, string> postVars = new Dictionary<string, string>();
        
        postVars.Add("user_key", Memory.Instance.userkey);
        postVars.Add("uuid", Memory.Instance.uuid);
        // Seconds to cut are WateringTime*60 per pot, e.g. WateringTime 10 with 3 pots sends 1800.
        postVars.Add("reduce_time", (Memory.Instance.WateringTime*60*useWaterItemCount).ToString());
        postVars.Add("type", "3");
        postVars.Add("pod_key", getmandinfo[4].ToString());
        postVars.Add("item_table_key", msystem.LoadShopItemKey(Memory.Instance.WateringPotSlotID));
        postVars.Add("item_id", Memory.Instance.WateringPotSlotID.ToString());
        postVars.Add("item_count", useWaterItemCount.ToString());
        
        
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ReduceTimeResult>(url, postVars, WaterTimeAccept, Fail_WateringFlowerSave);

    }
    
    void Fail_WateringFlowerSave(int result, string message) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
    }
    
    void WaterTimeAccept(ReduceTimeResult reduce) {
        // Every flower listed in the reply is rewritten locally, even when is_success is false.
        for (int i = 0; i < reduce.flowerDatas.Count; ++i)
        {
            
            string getpotkey = reduce.flowerDatas[i].pod_key.ToString();
            string getpodid = reduce.flowerDatas[i].podid.ToString();
            int getmandrakeid = reduce.flowerDatas[i].mandrakeid;
            int getrare = reduce.flowerDatas[i].rare;
            int gettype = reduce.flowerDatas[i].seedtype;
            int getendtime = reduce.flowerDatas[i].endtime_scalar;
            string getoscalar = reduce.flowerDatas[i].endtime_scalar_origin.ToString();
            int restTime = reduce.flowerDatas[i].resttime;
            
            // For example, resttime 120 stores a time two minutes before now.
            System.DateTime dts = System.DateTime.Now.AddSeconds(restTime*-1); //스킵시간은 -1을 곱한 값이 된다.
            
            msystem.ChangeFlowerTime(getpotkey,getpodid,dts.ToString(),getendtime, getmandrakeid, getrare, gettype,getoscalar);
        }
        
        
        
        showWin = false;
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        
        if(reduce.is_success){
        
            // Only on success are tutorial data and the local pot stock updated with the used
            // count; failure sends reload to the FSM.
            msystem.SaveTutoData(103,useWaterItemCount);
            msystem.SetShopItem(Memory.Instance.WateringPotSlotID,false,useWaterItemCount);
            
            behavior.Fsm.Event("water");
            
        
        }else {
            behavior.Fsm.Event("reload");
        }
    }
    
    
    
    private void seedInvenShow()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        
        // Float division keeps the ceiling correct: flowerid 6 gives ceil(1.5) = 2, the same
        // grouping of four as SelectTitle.
        float sendbuyid = flowerid;
        int mPotId = Mathf.CeilToInt(sendbuyid / 4);
        
        GameObject goWindow = (GameObject)Instantiate(seedInvenWin, new Vector3(-1000, 480, -300), Quaternion.identity);
        
        PlayMakerFSM piw = goWindow.GetComponent<PlayMakerFSM>();
        // The spawned window gets this FSM's selected mandrake and a reference back to this panel.
        piw.Fsm.Variables.GetFsmGameObject("sel_mand").Value = gameObject.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("sel_mand").Value;
        piw.Fsm.Variables.GetFsmInt("select_attr").Value = mPotId;
        piw.Fsm.Variables.GetFsmGameObject("flowerInfoPanel").Value = gameObject;
        piw.Fsm.Event("showWin");
    }
    
    
    private void GetWaterItems()
    {
        msystem.SetShopItem(Memory.Instance.WateringPotSlotID, true, 99);
    }

}
