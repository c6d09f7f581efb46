/*
 * Drives the bottom menu that switches the game between screens by moving the shared camera to a
 * fixed x offset and spawning that screen's panel. Memory.Instance.toScene names the current
 * screen. Each touch handler ignores a tap on the screen already shown and calls ResetScene to
 * tear down any panels still held. The screen's setup code then sets toScene and calls
 * ShowEtcInterface, whose switch on toScene places the shared HUD items. ShowEtcInterface also
 * starts a content version check on every screen except option and wildmand, and a newer version
 * opens a modal notice.
 */
using UnityEngine;

using System;

public class mainmenu : MonoBehaviour
{


    /// <summary>
    /// Shared HUD objects that ShowEtcInterface hides or repositions on every screen change.
    /// </summary>
    public GameObject WildBtn;
    public GameObject MailBtn;
    public GameObject HeartGauge;
    public GameObject Sprinkler;
    /// <summary>
    /// Prefab for the version notice spawned by CheckContentVersionEnd.
    /// </summary>
    public GameObject ContentVer;

    /// <summary>
    /// Panels this menu created. Each stays set after its screen is left, and ResetScene reads it
    /// to close or unload that panel.
    /// </summary>
    GameObject HouseWin = null;
    GameObject FriendWin = null;
    GameObject ShopWin = null;
    GameObject OptionWin = null;

    void CheckContentVersion()
    {
        // The wild mandrake screen gets no check. The URL is the resource server plus the asset
        // bundle folder plus "/Android/". It is compared against the "Version" row of the setting
        // table, with CheckContentVersionEnd as the callback.
        if (Memory.Instance.toScene != "wildmand")
            GetComponent<VersionChecker>().IsAvailableConVersion(Memory.Instance.serverUrl_Resource + Memory.Instance.AssetBundlesFolder + "/Android/", OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "Version")[0]["value"], CheckContentVersionEnd);
    }

    void CheckContentVersionEnd(int versionStat, string versionStr)
    {
        // Only status 0 produces a notice; any other status is ignored.
        switch (versionStat)
        {
            case 0: // avaliable
                GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().HouseBellBG();
                // The notice is placed relative to where the camera sits now, so it appears on the
                // current screen: on main, camera (0, 0, -1400) gives (320, 480, -1380).
                Vector3 vpos = GameObject.Find("Camera").transform.position;
                vpos.x += 320.0f;
                vpos.y += 480.0f;
                vpos.z += 20.0f;
                GameObject modalWin = Instantiate(ContentVer, vpos, Quaternion.identity) as GameObject;
                // Text 338 carries a "/v" placeholder, which is replaced with the version string
                // from the checker.
                modalWin.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(338).Replace("/v", versionStr);
                break;
        }
    }

    public void ResetScene()
    {
        // Each check is independent, so every panel still referenced gets its teardown. Shop and
        // option are closed through their FSM "close" event, while house and friends unload what
        // they loaded. The wild panel is destroyed unconditionally, which needs a "wildmain"
        // object in the scene.
        if (ShopWin != null)
            ShopWin.GetComponent<PlayMakerFSM>().Fsm.Event("close");

        if (HouseWin != null)
            HouseWin.GetComponent<mandrakehousemain>().UnloadBundle();

        if (FriendWin != null)
            FriendWin.GetComponent<friendsmain>().UnloadIllustResource();

        if (OptionWin != null)
        {
            OptionWin.GetComponent<PlayMakerFSM>().Fsm.Event("close");
        }
        GameObject.Find("wildmain").gameObject.GetComponent<wild_main>().DestroyPanel();

    }

    void ShowEtcInterface()
    {
        // First parks every HUD item: WildBtn is hidden and the others are moved to y 2000. It
        // then brings back only what the current toScene needs, so callers must set toScene before
        // calling.
        WildBtn.SetActiveRecursively(false);
        MailBtn.transform.position = new Vector3(MailBtn.transform.position.x, 2000, MailBtn.transform.position.z);
        HeartGauge.transform.position = new Vector3(HeartGauge.transform.position.x, 2000, HeartGauge.transform.position.z);
        Sprinkler.transform.position = new Vector3(Sprinkler.transform.position.x, 2000, Sprinkler.transform.position.z);

        switch (Memory.Instance.toScene)
        {
            case "main":
                // On main, the wild button returns only when the "wild_menu_open" setting value is
                // exactly "1".
                if (OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "wild_menu_open")[0]["value"] == "1")
                    WildBtn.SetActiveRecursively(true);
                GameObject.Find("wildmain").gameObject.GetComponent<wild_main>().GetComponent<wild_main>().ShowNewIcon();


                MailBtn.transform.position = new Vector3(MailBtn.transform.position.x, 905, MailBtn.transform.position.z);
                HeartGauge.transform.position = new Vector3(HeartGauge.transform.position.x, 915, HeartGauge.transform.position.z);
                Sprinkler.transform.position = new Vector3(Sprinkler.transform.position.x, 970, Sprinkler.transform.position.z);

                break;
            // House and wild show only the heart gauge. Shop, friends and option match no case and
            // keep every item parked.
            case "house":
                HeartGauge.transform.position = new Vector3(HeartGauge.transform.position.x, 915, HeartGauge.transform.position.z);
                break;
            case "wildmand":

                HeartGauge.transform.position = new Vector3(HeartGauge.transform.position.x, 915, HeartGauge.transform.position.z);
                break;
        }
        // Option skips the check here; wildmand is skipped inside CheckContentVersion.
        if ("option" != Memory.Instance.toScene)
        {
            CheckContentVersion();
        }
    }

    void touchMain()
    {
        if ("main" != Memory.Instance.toScene)
        {
            GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();

            ResetScene();
            // Set before ShowEtcInterface so its switch restores the main HUD. GetMandrakeFx
            // brings back the effects that the other screens' handlers unload.
            Memory.Instance.toScene = "main";
            GameObject.Find("Camera").transform.position = new Vector3(0, 0, -1400);
            GameObject.Find("main").gameObject.GetComponent<ingame>().GetMandrakeFx();
            ShowEtcInterface();
        }
    }

    void touchHouse()//우리집
    {
        if ("house" != Memory.Instance.toScene)
        {
            GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();
            ResetScene();
            GameObject.Find("Camera").transform.position = new Vector3(800, 0, -1400);
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            GameObject.Find("main").gameObject.GetComponent<ingame>().UnloadMandrakeFx();
            // Unlike the other handlers, this one does not set toScene. It only raises
            // "view_house" on this object's FSM, so toScene keeps the previous screen's value
            // until ViewHouse runs.
            GetComponent<PlayMakerFSM>().Fsm.Event("view_house");
            if (msystem.CheckTutoData(8) == false)
                GameObject.Find("main").GetComponent<ingame>().ShowTutoWin(2053);
        }

    }
    /// <summary>
    /// Spawns and starts the house panel, then records "house" as both toScene and fromScene before
    /// refreshing the HUD.
    /// </summary>
    void ViewHouse()
    {
        HouseWin = Instantiate(Memory.Instance.housePanel, new Vector3(800, -5000, -400), Quaternion.identity) as GameObject;
        HouseWin.GetComponent<mandrakehousemain>().StartHouse();
        Memory.Instance.toScene = "house";
        Memory.Instance.fromScene = "house";
        ShowEtcInterface();
    }

    /// <summary>
    /// Reaches the shop without the same-screen guard, the touch sound or the shopCate reset, so
    /// the category already stored in Memory is kept.
    /// </summary>
    public void goShop()
    {
        ResetScene();
        ViewShop();
    }
    void touchShop()
    {
        if ("shop" != Memory.Instance.toScene)
        {
            GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();
            ResetScene();
            // Category 5 is stored before ViewShop instantiates and starts the shop panel.
            Memory.Instance.shopCate = 5;
            ViewShop();
        }
    }
    /// <summary>
    /// Shared by touchShop and goShop. It expects ResetScene to have run already, since it
    /// overwrites ShopWin.
    /// </summary>
    void ViewShop()
    {
        GameObject.Find("Camera").transform.position = new Vector3(2400, 0, -1400);
        GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().UnloadMandrakeFx();
        ShopWin = Instantiate(Memory.Instance.ShopPanel, new Vector3(2400, -1000, 0), Quaternion.identity) as GameObject;
        ShopWin.GetComponent<shopmain>().StartShop();
        Memory.Instance.toScene = "shop";
        Memory.Instance.fromScene = "shop";
        ShowEtcInterface();
    }

    void touchFriends()
    {
        if ("friends" != Memory.Instance.toScene)
        {
            GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();
            ResetScene();
            GameObject.Find("Camera").transform.position = new Vector3(1600, 0, -1400);
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            GameObject.Find("main").gameObject.GetComponent<ingame>().UnloadMandrakeFx();
            FriendWin = Instantiate(Memory.Instance.friendPanel, new Vector3(1600, -1000, 0), Quaternion.identity) as GameObject;
            FriendWin.GetComponent<friendsmain>().LoadResource();
            Memory.Instance.toScene = "friends";
            Memory.Instance.fromScene = "friends";

            if (msystem.CheckTutoData(6) == false)
                GameObject.Find("main").GetComponent<ingame>().ShowTutoWin(2051);

            ShowEtcInterface();

        }
    }

    public void touchOption()
    {
        if ("option" != Memory.Instance.toScene)
        {
            GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();
            ResetScene();

            GameObject.Find("Camera").transform.position = new Vector3(3200, 0, -1400);
            GameObject.Find("main").gameObject.GetComponent<ingame>().UnloadMandrakeFx();
            // The option panel sits at the camera position plus (320, 480), the same offset the
            // version notice uses. Unlike house, friends and shop, no connection indicator is
            // shown here.
            OptionWin = Instantiate(Memory.Instance.optionPanel, new Vector3(3520, 480, -200), Quaternion.identity) as GameObject;
            Memory.Instance.toScene = "option";
            Memory.Instance.fromScene = "option";
            if (msystem.CheckTutoData(7) == false)
                GameObject.Find("main").GetComponent<ingame>().ShowTutoWin(2052);

            ShowEtcInterface();
        }
    }

    /// <summary>
    /// The banner is another route into touchShop, with the same guard and category 5.
    /// </summary>
    void touchBanner()
    {
        touchShop();
    }

    void touchWildMandrake()
    {
        if ("wildmand" != Memory.Instance.toScene)
        {
            GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();
            ResetScene();
            GameObject.Find("Camera").transform.position = new Vector3(-800, 0, -1400);
            // Set before ShowEtcInterface so the heart gauge comes back and the version check is
            // skipped. The background music switch comes last.
            Memory.Instance.toScene = "wildmand";
            Memory.Instance.fromScene = "wildmand";

            if (msystem.CheckTutoData(9) == false)
                GameObject.Find("main").GetComponent<ingame>().ShowTutoWin(2054);
            GameObject.Find("main").gameObject.GetComponent<ingame>().UnloadMandrakeFx();
            GameObject.Find("wildmain").gameObject.GetComponent<wild_main>().ShowWildPanel();
            ShowEtcInterface();
            GameObject.Find("soundControl").GetComponent<soundControl>().MainBGM(1);//야생만드라고라들 배경음
        }
    }

    /// <summary>
    /// Opens mail as an overlay. toScene is left unchanged and ResetScene is not called, so the
    /// current screen's panel stays alive while "move_out" goes to the main FSM.
    /// </summary>
    void ShowMailPanel()
    {
        GameObject.Find("main").GetComponent<ingame>().ShowConnectionSever();
        GameObject.Find("soundControl").GetComponent<soundControl>().SysTouchSE();

        GameObject.Find("main").GetComponent<PlayMakerFSM>().Fsm.Event("move_out");
        Instantiate(Memory.Instance.mailPanel, new Vector3(0, 0, -400), Quaternion.identity);

    }
}
