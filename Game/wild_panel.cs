/*
 * Drives the wild-flower pot panel. StartWild loads the wild-flower sprite bundle once, fetches
 * the player's pot from the server and copies it into Memory.Instance.wild_MandrakeData_1 as
 * strings. It then shows the pot and info window, after which the friends' pot list is fetched and
 * laid out. Update counts down to the pot's expiry in dTime and to the end of a bought month-seed
 * item, refreshing labels about once a second. Tapping the pot harvests it when the heart gauge is
 * full, opens a detail window while time remains, or expires it once time is up; kicking expires
 * it early for a price.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

/// <summary>
/// Network calls go through the HttpRequester_ForStructure and AssetBundleLoader components on this
/// same GameObject, and the panel's own PlayMakerFSM receives showWin once the friend list has been
/// filled.
/// </summary>
public class wild_panel : MonoBehaviour {
    /// <summary>
    /// The children of grid act as a fixed pool of friend slots; ShowFriendList fills or hides each
    /// existing child rather than creating new items.
    /// </summary>
    public GameObject grid;
    public GameObject myPot;
    public GameObject myInfoWin;
    public GameObject helpme_btn;
    public GameObject helping_msg;
    public GameObject info_msg;
    public GameObject info_detail;
    /// <summary>
    /// Prefabs for the effect spawned after a successful harvest and after an expire or kick; both
    /// are searched for an Fx_mandrake child carrying a tk2d sprite and a PlayMakerFSM.
    /// </summary>
    public GameObject GetMandrakeFX;
    public GameObject RunMandrakeFX;
    /// <summary>
    /// The Fx_mandrake child of the most recently spawned effect, overwritten by each harvest or
    /// expire reply.
    /// </summary>
    GameObject mandFx;
    public GameObject popFx;
    /// <summary>
    /// Instantiated in ShowMyPot only for a newly found wild mandrake, to show the bonus values.
    /// </summary>
    public GameObject quick_bonus;
    public GameObject iconList_Panel;
    public GameObject helpList_Panel;
    public GameObject HeartFx;
    public GameObject help_list_btn;
    public GameObject about_bonus_panel;
    /// <summary>
    /// Countdown window for a bought month-seed item, opened in SetWildMandrakeInfo and closed from
    /// Update when its end time passes.
    /// </summary>
    public GameObject shop_month_seed;

    tk2dSpriteCollectionData col;
    /// <summary>
    /// Sprite and state machine of that same child; CloseMandrakeFx sends its event through _mFXP.
    /// </summary>
    tk2dBaseSprite _mFX;
    PlayMakerFSM _mFXP;

    /// <summary>
    /// Result of the local roll in GetHarvestWildMandrake, kept as strings because
    /// HarvestWildMandrake posts them as form parameters; GetMandrake_Sprite is reused to draw the
    /// harvest effect.
    /// </summary>
    string GetMandrake_TableKey;
    string GetMandrake_Coin;
    string GetMandrake_Id;
    string GetMandrake_Rare;
    string GetMandrake_Sprite;
    /// <summary>
    /// Set only when the server reports a newly found wild mandrake and cleared after the quick
    /// bonus window is shown, so that window appears at most once per find.
    /// </summary>
    bool show_quick_bonus;
    /// <summary>
    /// Failure counter shared by the pot-info and friend-list retries; each successful reply resets
    /// it to zero, and reaching 5 stops retrying.
    /// </summary>
    int connect_count;

	/// <summary>
	/// Must run before any server callback, because it caches _msg1, which ShowMyPot and
	/// ShowInfoMsg write to, and it clears the countdown flags so Update does nothing until
	/// ShowMyPot starts the countdown again.
	/// </summary>
	public void StartWild() {
        myInfoWin.SetActiveRecursively(false);
        // The pot button stays hidden until ShowMyPot has finished drawing the pot.
        myPot.transform.FindChild("pot_btn").gameObject.SetActiveRecursively(false);
        help_list_btn.SetActiveRecursively(false);

        _msg1 = info_msg.GetComponent<UISysFontLabel>();

        checkRestTime = false;
        endofTime = false;
        show_quick_bonus = false;

        LoadWildFlowerStart();
	}

    /// <summary>
    /// Sprite collection from the wild-flower bundle; every pot, flower and effect sprite in this
    /// panel is switched to it, so it has to be loaded before ShowMyPot, ShowFriendList or the
    /// effects run.
    /// </summary>
    tk2dSpriteCollectionData col_wf;
    void LoadWildFlowerStart() {
        // The bundle is downloaded only when none is cached; later calls go straight to the server
        // request.
        if (get_AssetBundle_WF == null) {
            GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Wild_Flower_v2.unity3d", LoadWildFlowerEnd);
        } else {
            GetWildMandrakeInfo();
        }
    }

    /// <summary>
    /// Callback from AssetBundleLoader: loads the collection, then one atlas and one material per
    /// texture entry of that collection, numbered from 0, so a collection with 3 textures loads
    /// atlas0 to atlas2 and their materials into lists on Memory.Instance.
    /// </summary>
    void LoadWildFlowerEnd(AssetBundle tmp_AssetBundle) {
        Memory.Instance.wild_flower_collection = tmp_AssetBundle.Load(string.Format("wildflower_v2"), typeof(tk2dSpriteCollectionData));
        col_wf = Memory.Instance.wild_flower_collection as tk2dSpriteCollectionData;

        Memory.Instance.wild_flower_atlas = new List<object>();
        Memory.Instance.wild_flower_mat = new List<object>();

        for (int i = 0; i < col_wf.textures.GetLength(0); i++) {
            Memory.Instance.wild_flower_atlas.Add(tmp_AssetBundle.Load(string.Format("atlas{0}", i)));
            Memory.Instance.wild_flower_mat.Add(tmp_AssetBundle.Load(string.Format("atlas{0} material", i)));
        }

        // Caching the bundle here is what makes LoadWildFlowerStart skip the download on later
        // calls.
        get_AssetBundle_WF = tmp_AssetBundle;

        GetWildMandrakeInfo();
    }

    public void UnloadAssets() {
        // Unload(true) also destroys objects already loaded from the bundle, so the collection,
        // atlases and materials held on Memory.Instance can no longer be used after this.
        get_AssetBundle_WF.Unload(true);
    }

    /// <summary>
    /// Requests the player's own pot; SetWildMandrakeInfo handles the reply and
    /// Fail_GetWildMandrakeInfo retries on error.
    /// </summary>
    void GetWildMandrakeInfo() {
        string apiPath = Memory.Instance.serverUrl + "ajax_GetWildFlowerList.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();	
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("user_key", Memory.Instance.userkey);
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<MyWildFlowerList>(apiPath, parameters, SetWildMandrakeInfo, Fail_GetWildMandrakeInfo);
    }

    /// <summary>
    /// Starting from zero, failures one to four each resend the request, and the fifth hides the
    /// connection indicator and shows alert 38, giving five attempts in total.
    /// </summary>
    void Fail_GetWildMandrakeInfo(int result, string msg) {
        ++connect_count;
        if (connect_count < 5) {
            GetWildMandrakeInfo();
        } else {
            GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
        }
    }

    /// <summary>
    /// Only the first entry of wilddata.list is read, so the reply must hold at least one pot.
    /// Every value is stored as a string in wild_MandrakeData_1, which ShowMyPot, Update and the
    /// click handlers later read back with ToInt or string compares.
    /// </summary>
    void SetWildMandrakeInfo(MyWildFlowerList wilddata) {
        connect_count = 0;
        Memory.Instance.wild_MandrakeData_1["key"] = wilddata.list[0].wild_flower_key.ToString();
        Memory.Instance.wild_MandrakeData_1["state"] = wilddata.list[0].state.ToString();
        Memory.Instance.wild_MandrakeData_1["slot"] = wilddata.list[0].slot.ToString();
        Memory.Instance.wild_MandrakeData_1["seed_id"] = wilddata.list[0].seed_id.ToString();
        
        Memory.Instance.wild_MandrakeData_1["need_gauge"] = wilddata.list[0].need_min_gauge.ToString();
        Memory.Instance.wild_MandrakeData_1["max_gauge"] = wilddata.list[0].max_gauge.ToString();
        Memory.Instance.wild_MandrakeData_1["current_gauge"] = wilddata.list[0].current_gauge.ToString();

        // A nonzero seed id pulls the help flag, pot and flower sprite names and bonus flag from
        // the month_seed table, and builds convertMsg from text 226 with /s replaced by the seed
        // name; its /t placeholder is left for ShowInfoMsg to fill with the countdown.
        if (wilddata.list[0].seed_id != 0) {
            Memory.Instance.wild_MandrakeData_1["help_enable"] = OwlDataAssetManager.Instance.GetDataById("month_seed", "help_enable", wilddata.list[0].seed_id.ToString());
            Memory.Instance.wild_MandrakeData_1["pot_image"] = OwlDataAssetManager.Instance.GetDataById("month_seed", "pot_sprite", wilddata.list[0].seed_id.ToString());
            Memory.Instance.wild_MandrakeData_1["flower_image"] = OwlDataAssetManager.Instance.GetDataById("month_seed", "flower_sprite", wilddata.list[0].seed_id.ToString());
            convertMsg = msystem.TextLoad(226).Replace("/s", OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
            Memory.Instance.month_bonus_enable = OwlDataAssetManager.Instance.GetDataById("month_seed", "bonus_enable", wilddata.list[0].seed_id.ToString());
        } else {
            Memory.Instance.wild_MandrakeData_1["help_enable"] = "0";
            Memory.Instance.wild_MandrakeData_1["pot_image"] = "wild_flower_1";
            Memory.Instance.wild_MandrakeData_1["flower_image"] = "wild_flower_1";
            Memory.Instance.month_bonus_enable = "0";
        }

        Memory.Instance.wild_MandrakeData_1["rest_time"] = wilddata.list[0].expire.ToString();
        Memory.Instance.wild_MandrakeData_1["bonus_mandrake"] = wilddata.list[0].bonus_from_mandrake.ToString();
        Memory.Instance.wild_MandrakeData_1["bonus_illust"] = wilddata.list[0].bonus_from_illust.ToString();

        // dTime is the absolute expiry moment: an expire of 3600 seconds puts it one hour after
        // now, and every later countdown is computed as dTime minus the current time.
        currentHeartPoint = Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt();
        dTime = System.DateTime.Now.AddSeconds(Memory.Instance.wild_MandrakeData_1["rest_time"].ToDouble());

        // Three display cases: a newly found mandrake plays the pot's first event and arms the
        // quick bonus, a pot whose state is not "1" plays start, and state "1" skips the pot and
        // shows only the default info window. Each case ends with a friend-list request, either
        // directly here or at the end of ShowMyPot.
        if (Memory.Instance.newWildMandrake) {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().WildMandrakeFindSE();
            myPot.transform.FindChild("myflower").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("first");
            Memory.Instance.newWildMandrake = false;
            show_quick_bonus = true;
            ShowMyPot();
        } else if (Memory.Instance.wild_MandrakeData_1["state"] != "1") {        // 만드라고라 받았으면 pot 써주지 않음.
            myPot.transform.FindChild("myflower").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("start");
            ShowMyPot();
        } else {
            myInfoWin.SetActiveRecursively(true);
            myInfoWin.GetComponent<PlayMakerFSM>().Fsm.Event("showDefault");
            GetFriendData();
        }

        // 월 테마 구매 여부 체크
        if (msystem.LoadCoolTime(3) != null) {
            string[] shopmonth = msystem.LoadCoolTime(3);
            System.DateTime endTime = System.DateTime.Parse(shopmonth[2]);
            System.DateTime nowTime = System.DateTime.Now;
            System.TimeSpan buyseedTime = endTime - nowTime;
            
            // The window opens only while time remains and an item id is set; useItem then hands
            // the countdown over to Update.
            if (buyseedTime.TotalSeconds > 0 && shopmonth[3] != "0") {
                shop_month_seed.SetActiveRecursively(true);
                shopseeditemname = OwlDataAssetManager.Instance.GetDataById("month_seeditem", "name", shopmonth[3]);
                // d2 pads each part to two digits, so 1 hour 5 minutes 9 seconds shows as
                // 01:05:09.
                string stime = string.Format("{0:d2}:{1:d2}:{2:d2}", buyseedTime.Hours, buyseedTime.Minutes, buyseedTime.Seconds);
                _shopseedmsg = shop_month_seed.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>();
                _shopseedmsg.Text = string.Format("{0}{1}{2} {3}", shopseeditemname, System.Environment.NewLine, msystem.TextLoad(321), stime);
                shop_month_seed.GetComponent<PlayMakerFSM>().Fsm.Event("ShowWin");

                useItem = true;
            }
        }	// end if
    }

    /// <summary>
    /// Fills the info window for one of three pot states and then draws the pot. A full gauge
    /// (current_gauge at or above max_gauge) shows text 242 and the help list button with no
    /// countdown. Otherwise, with time left the heart gauge is shown; with time run out the gauge
    /// is hidden and text 238 shown. Only the two cases with a gauge below max start the countdown.
    /// </summary>
    void ShowMyPot() {
        myInfoWin.SetActiveRecursively(true);

        GameObject win = myInfoWin.transform.FindChild("win").gameObject;
        GameObject heartValue = win.transform.FindChild("current_heart_value").gameObject;
        GameObject heartIcon = win.transform.FindChild("current_heart_icon").gameObject;
        GameObject infoMsg2 = win.transform.FindChild("info_msg2").gameObject;
        GameObject setheartLabel = win.transform.FindChild("btn_setheart").gameObject.transform.FindChild("UISysFontLabel").gameObject;
        UISysFontLabel setheartText = setheartLabel.GetComponent<UISysFontLabel>();

        if (Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt() >= Memory.Instance.wild_MandrakeData_1["max_gauge"].ToInt()) {
            helpme_btn.SetActiveRecursively(false);
            helping_msg.SetActiveRecursively(false);
            help_list_btn.SetActiveRecursively(true);
            heartValue.SetActiveRecursively(true);
            heartIcon.SetActiveRecursively(true);
            infoMsg2.SetActiveRecursively(false);

            UILabel heartLabel = heartValue.GetComponent<UILabel>();
            // currentHeartPoint comes from the last server read, so with 12 of 20 hearts this
            // shows 12/20.
            heartLabel.text = string.Format("{0}/{1}", currentHeartPoint, Memory.Instance.wild_MandrakeData_1["max_gauge"]);
            setheartText.Text = msystem.TextLoad(255);

            convertMsg = msystem.TextLoad(242).Replace("/s", OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
            _msg1.Text = convertMsg;
        } else {
            rTime = dTime - System.DateTime.Now;

            if (rTime.TotalSeconds > 0) {
                helpme_btn.SetActiveRecursively(false);
                helping_msg.SetActiveRecursively(false);
                help_list_btn.SetActiveRecursively(false);
                heartValue.SetActiveRecursively(true);
                heartIcon.SetActiveRecursively(true);
                infoMsg2.SetActiveRecursively(false);

                UILabel heartLabel = heartValue.GetComponent<UILabel>();
                heartLabel.text = string.Format("{0}/{1}", currentHeartPoint, Memory.Instance.wild_MandrakeData_1["max_gauge"]);
                setheartText.Text = msystem.TextLoad(225);

                // The help button appears only once current_gauge reaches need_gauge and state is
                // not "3"; with need_gauge 10 and current_gauge 12, state "2" shows the button,
                // while state "3" shows helping_msg instead.
                if (Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt() >= Memory.Instance.wild_MandrakeData_1["need_gauge"].ToInt() && Memory.Instance.wild_MandrakeData_1["state"] != "3") {
                    helpme_btn.SetActiveRecursively(true);
                }

                if (Memory.Instance.wild_MandrakeData_1["state"] == "3") {
                    helping_msg.SetActiveRecursively(true);
                }
            } else {
                setheartText.Text = msystem.TextLoad(256);
                helpme_btn.SetActiveRecursively(false);
                helping_msg.SetActiveRecursively(false);
                help_list_btn.SetActiveRecursively(true);
                heartValue.SetActiveRecursively(false);
                heartIcon.SetActiveRecursively(false);
                infoMsg2.SetActiveRecursively(true);

                UISysFontLabel infoMsg2Text = infoMsg2.GetComponent<UISysFontLabel>();
                infoMsg2Text.Text = msystem.TextLoad(238);
            }

            ShowInfoMsg();
            // This lets Update refresh the countdown; it stays off in the full-gauge case, where
            // no timer is shown.
            checkRestTime = true;
        }

        // Both sprites are switched to the wild-flower collection first, and the names stored in
        // wild_MandrakeData_1 are then resolved to sprite ids.
        tk2dBaseSprite spot = myPot.GetComponent<tk2dBaseSprite>();
        spot.SwitchCollectionAndSprite(col_wf, 0);
        spot.spriteId = spot.GetSpriteIdByName(Memory.Instance.wild_MandrakeData_1["pot_image"]);

        tk2dBaseSprite sflower = myPot.transform.FindChild("myflower").gameObject.GetComponent<tk2dBaseSprite>();
        sflower.SwitchCollectionAndSprite(col_wf, 0);
        sflower.spriteId = sflower.GetSpriteIdByName(Memory.Instance.wild_MandrakeData_1["flower_image"]);

        myInfoWin.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
        myPot.transform.FindChild("pot_btn").gameObject.SetActiveRecursively(true);

        // BonusHeartSeed's result is read with index 1 as the mandrake bonus and index 0 as the
        // seed bonus, while the middle value comes from the bonus_illust field sent by the server.
        if (show_quick_bonus && OwlDataAssetManager.Instance.GetDataById("month_seed", "bonus_enable", Memory.Instance.wild_MandrakeData_1["seed_id"]) == "1") {
            GameObject quickbonus = Instantiate(quick_bonus, new Vector3(-800f, 0f, -350f), Quaternion.identity) as GameObject;
            GameObject bonus_mandrake = quickbonus.transform.FindChild("bonus_mandrake_bg").gameObject;
            GameObject bonus_illust = quickbonus.transform.FindChild("bonus_illust_bg").gameObject;
            GameObject bonus_seed = quickbonus.transform.FindChild("bonus_seed_bg").gameObject;
            int[] bonus_from_seed = msystem.BonusHeartSeed(Memory.Instance.wild_MandrakeData_1["seed_id"]);
            bonus_mandrake.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = string.Format("+{0}", bonus_from_seed[1]);
            bonus_illust.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = string.Format("+{0}", Memory.Instance.wild_MandrakeData_1["bonus_illust"]);
            bonus_seed.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = string.Format("+{0}", bonus_from_seed[0]);
            bonus_seed.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(261).Replace("/c", OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
            quickbonus.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
            show_quick_bonus = false;
        }
        

        // 친구 리스트 호출
        GetFriendData();
    }

    bool checkRestTime;

    /// <summary>
    /// Heart count shown in the gauge label; set from current_gauge when the pot info arrives.
    /// </summary>
    int currentHeartPoint;

    /// <summary>
    /// Replaces /t in convertMsg with the remaining time. Hours use TotalHours, so spans over a day
    /// are not wrapped: 26 hours 5 minutes 9 seconds becomes 26:05:09.
    /// </summary>
    void ShowInfoMsg() {
        _msg1.Text = convertMsg.Replace("/t", string.Format("{0:D2}:{1:D2}:{2:D2}", (int)rTime.TotalHours, rTime.Minutes, rTime.Seconds));
    }

    /// <summary>
    /// Requests the friends' pots; ShowFriendList fills the grid and Fail_GetFriendData retries
    /// using the shared connect_count.
    /// </summary>
    void GetFriendData() {
        string apiPath = Memory.Instance.serverUrl + "ajax_GetFriendsWildFlowerList.aspx";
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("user_key", Memory.Instance.userkey);
        parameters.Add("uuid", Memory.Instance.uuid);
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<FriendWildFlowerList>(apiPath, parameters, ShowFriendList, Fail_GetFriendData);
    }

    void Fail_GetFriendData(int result, string msg) {
        ++connect_count;
        if (connect_count < 5) {
            GetFriendData();
        } else {
            GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
        }
    }

    /// <summary>
    /// Walks the grid's child slots in order and pairs slot i with friend i. Friends past the last
    /// slot are not visited at all, and slots past the last friend are hidden; with 5 slots and 3
    /// friends, slots 3 and 4 are hidden.
    /// </summary>
    void ShowFriendList(FriendWildFlowerList friendData) {
        int count = 0;
        connect_count = 0;

        // Rebuilt on every call, keyed 0, 1, 2 and so on in order of the friends with recv_help
        // set, whether or not their slot ends up visible.
        Memory.Instance.recv_FriendList = new Dictionary<int, Dictionary<string, string>>();

        for (int i = 0; i < grid.transform.GetChildCount(); i++) {
            GameObject item = grid.transform.GetChild(i).gameObject;
            // Each slot is reactivated first, undoing a hide from an earlier call, and is hidden
            // again below if it has nothing to show.
            item.SetActiveRecursively(true);

            if (i < friendData.friends.Count) {
                if (friendData.friends[i].recv_help) {
                    Dictionary<string, string> recv = new Dictionary<string, string>();
                    recv.Add("avata", friendData.friends[i].avata.ToString());
                    recv.Add("nick", friendData.friends[i].nick);

                    Memory.Instance.recv_FriendList.Add(count, recv);
                    count++;
                }

                // Only a friend whose first pot is in the RequestedHelping state with expire above
                // zero gets a visible slot; the code assumes each friend's list has at least one
                // entry.
                if (friendData.friends[i].list[0].state == (short)WildFlower.State.RequestedHelping && friendData.friends[i].list[0].expire > 0) {
                    GameObject nick = item.transform.FindChild("name").gameObject;
                    GameObject gauge = item.transform.FindChild("heart_pt").gameObject;
                    GameObject help = item.transform.FindChild("help").gameObject;
                    GameObject pot = item.transform.FindChild("pot").gameObject;
                    GameObject flower = item.transform.FindChild("flower").gameObject;

                    item.GetComponent<wild_friend>().give_help = friendData.friends[i].give_help;

                    help.SetActiveRecursively(true);

                    // The help button is hidden when the player already helped or the friend's
                    // gauge is full, and give_help is set true so the slot's wild_friend holds
                    // true in both cases.
                    if (friendData.friends[i].give_help || friendData.friends[i].list[0].current_gauge == friendData.friends[i].list[0].max_gauge) {
                        help.SetActiveRecursively(false);

                        item.GetComponent<wild_friend>().give_help = true;
                    }

                    wild_friend wf = item.GetComponent<wild_friend>();
                    wf.f_wild_flower_key = friendData.friends[i].list[0].wild_flower_key.ToString();
                    wf.friend_uuid = friendData.friends[i].friend_uuid;
                    wf.friend_expire = friendData.friends[i].list[0].expire;
                    wf.friend_max = friendData.friends[i].list[0].max_gauge;
                    wf.friend_current = friendData.friends[i].list[0].current_gauge;

                    string potimage = OwlDataAssetManager.Instance.GetDataById("month_seed", "pot_sprite", friendData.friends[i].list[0].seed_id.ToString());
                    tk2dBaseSprite fpot = pot.GetComponent<tk2dBaseSprite>();
                    fpot.SwitchCollectionAndSprite(col_wf, 0);
                    fpot.spriteId = fpot.GetSpriteIdByName(potimage);

                    string flowerimage = OwlDataAssetManager.Instance.GetDataById("month_seed", "flower_sprite", friendData.friends[i].list[0].seed_id.ToString());
                    tk2dBaseSprite fflower = flower.GetComponent<tk2dBaseSprite>();
                    fflower.SwitchCollectionAndSprite(col_wf, 0);
                    fflower.spriteId = fflower.GetSpriteIdByName(flowerimage);

                    nick.GetComponent<UISysFontLabel>().Text = friendData.friends[i].nick;
                    gauge.GetComponent<UILabel>().text = string.Format("{0}/{1}", friendData.friends[i].list[0].current_gauge, friendData.friends[i].list[0].max_gauge);
                } else {
                    item.SetActiveRecursively(false);
                }
            } else {
                item.SetActiveRecursively(false);
            }
        }

        // Asks the grid to lay out its slots again after some of them were shown or hidden.
        grid.GetComponent<UIGrid>().repositionNow = true;
        GetComponent<PlayMakerFSM>().Fsm.Event("showWin");

        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();

        ShowNoticeImages();
    }


    /// <summary>
    /// The notice is shown when no event id has been saved yet or when the saved id differs from
    /// Memory.Instance.month_event_notice; the banner is shown on every call.
    /// </summary>
    void ShowNoticeImages() {
        if (ES2.Exists(Memory.Instance.SavePath + "month_event_notice")) {
            string saved_eventid = ES2.Load<string>(Memory.Instance.SavePath + "month_event_notice");

            if (Memory.Instance.month_event_notice != saved_eventid) {
                GameObject.Find("wild_notice").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
            }
        } else {
            GameObject.Find("wild_notice").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
        }

        GameObject.Find("wild_banner").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
    }

    /// <summary>
    /// rTime is the remaining time last computed from dTime; prevChangeTime holds the whole seconds
    /// at the last label refresh.
    /// </summary>
    System.TimeSpan rTime;
    System.DateTime dTime;
    int prevChangeTime;

    UISysFontLabel _msg1;
    string convertMsg;

    /// <summary>
    /// Set once expiry has been handled, so Update redraws the pot only on the first frame past
    /// dTime.
    /// </summary>
    bool endofTime;

    /// <summary>
    /// Runs two independent countdowns each frame: the pot's expiry while checkRestTime is set, and
    /// the shop item's end time while useItem is set.
    /// </summary>
    void Update() {
        if (checkRestTime) {
            rTime = dTime - System.DateTime.Now;

            if (rTime.TotalSeconds > 0) {
                // Convert.ToInt32 rounds to the nearest whole second, so the label changes about
                // once a second rather than every frame; 12.3 and 11.9 both give 12 and trigger no
                // second refresh.
                if (prevChangeTime != System.Convert.ToInt32(rTime.TotalSeconds)) {
                    ShowInfoMsg();
                    prevChangeTime = System.Convert.ToInt32(rTime.TotalSeconds);
                }
            } else if (!endofTime) {
                // 마지막 타임 도달. 알람을 바꾸고 다음 액션의 버튼을 하나씩 노출시킴.
                convertMsg = msystem.TextLoad(242).Replace("/s", OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"]));
                _msg1.Text = convertMsg;
                // ShowMyPot now takes its expired branch unless the gauge is full and sets
                // checkRestTime again; endofTime is what keeps this branch from running on every
                // later frame.
                ShowMyPot();
                endofTime = true;
            }
        }
        
        if (useItem) {
            // The end time is reloaded from LoadCoolTime each frame; once it passes, the window
            // closes and clearing useItem stops further checks.
            System.DateTime endTime = System.DateTime.Parse(msystem.LoadCoolTime(3)[2]);
            System.DateTime nowTime = System.DateTime.Now;
            System.TimeSpan buyseedTime = endTime - nowTime;

            if (buyseedTime.TotalSeconds > 0) {
                string stime = string.Format("{0:d2}:{1:d2}:{2:d2}", buyseedTime.Hours, buyseedTime.Minutes, buyseedTime.Seconds);
                _shopseedmsg.Text = string.Format("{0}{1}{2} {3}", shopseeditemname, System.Environment.NewLine, msystem.TextLoad(321), stime);
            } else {
                shop_month_seed.GetComponent<PlayMakerFSM>().Fsm.Event("CloseWin");
                useItem = false;
            }
        }
    }

    /// <summary>
    /// Routes a pot tap by the same tests as ShowMyPot: a full gauge harvests, remaining time opens
    /// the detail window, and an expired pot asks the server to expire it. The network branches
    /// show the connection indicator first, and each reply or failure handler hides it.
    /// </summary>
    void GetWildMandrakeClick() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();

        if (Memory.Instance.wild_MandrakeData_1["current_gauge"].ToInt() >= Memory.Instance.wild_MandrakeData_1["max_gauge"].ToInt()) {
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            GetHarvestWildMandrake();
        } else {
            rTime = dTime - System.DateTime.Now;

            if (rTime.TotalSeconds > 0) {
                ShowDetailWindow();
            } else {
                GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
                ExpireWildMandrake();
            }
        }
    }

    void ShowDetailWindow() {
        // The detail window receives dTime before StartDetail runs, so it can count down to the
        // same moment.
        GameObject info = Instantiate(this.info_detail, new Vector3(-800f, 0f, -400f), Quaternion.identity) as GameObject;
        wild_detail wild_detail = info.GetComponent<wild_detail>();
        wild_detail.dTime = dTime;
        wild_detail.StartDetail();
    }

    /// <summary>
    /// Rolls the harvest locally before contacting the server: a mandrake id from the seed's
    /// weights, then rarity, then coins, sprite and book table key for that id and rarity. The
    /// results go into the GetMandrake_* fields, which HarvestWildMandrake sends and
    /// SuccessWildMandrake reuses for the sprite.
    /// </summary>
    void GetHarvestWildMandrake() {
        string MandId = GetMonthSeedMandrakeId(Memory.Instance.wild_MandrakeData_1["seed_id"]);
        GetMandrake_Sprite = string.Empty;
        GetMandrake_Id = string.Empty;
        GetMandrake_Rare = string.Empty;
        GetMandrake_Coin = string.Empty;
        GetMandrake_TableKey = string.Empty;

        string prob_val = string.Empty;
        string prob_coin = "coin";
        int rare = 0;

        // Rarity needs LoadMasterCheck to pass for the id and a roll from 1 to 100 at or below
        // rare_chance; with rare_chance 15, rolls 1 to 15 pick the rare sprite and coin columns.
        if (msystem.LoadMasterCheck(MandId.ToInt()) && Random.Range(1, 101) <= System.Convert.ToInt32(OwlDataAssetManager.Instance.GetDataById("mandrakeList", "rare_chance", MandId)))	// 레어
        {
            prob_val = "sprite_rare";
            prob_coin = "coin_rare";
            rare = 1;
        } else {
            prob_val = "sprite_normal";
            prob_coin = "coin";
            rare = 0;
        }	// end if

        int coin = System.Convert.ToInt32(OwlDataAssetManager.Instance.GetDataById("mandrakeList", prob_coin, MandId));

        GetMandrake_Sprite = OwlDataAssetManager.Instance.GetDataById("mandrakeList", prob_val, MandId);
        GetMandrake_Id = MandId;
        GetMandrake_Rare = rare.ToString();
        GetMandrake_Coin = coin.ToString();
        GetMandrake_TableKey = msystem.LoadBookTableKey(rare, MandId.ToInt()).ToString();

        HarvestWildMandrake();
    }

    /// <summary>
    /// Posts the rolled values along with the pot key; unlike the list requests, a failure here is
    /// not retried.
    /// </summary>
    void HarvestWildMandrake() {
		string apiPath = Memory.Instance.serverUrl + "ajax_HarvestWildFlower.aspx";
		Dictionary<string, string> parameters = new Dictionary<string, string>();	
		parameters.Add("uuid", Memory.Instance.uuid);
		parameters.Add("user_key", Memory.Instance.userkey);
        parameters.Add("wild_flower_key", Memory.Instance.wild_MandrakeData_1["key"]);
        parameters.Add("money", GetMandrake_Coin);
        parameters.Add("mandrake_table_key", GetMandrake_TableKey);
        parameters.Add("rare", GetMandrake_Rare);
        parameters.Add("mandrake_id", GetMandrake_Id);
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<WildFlowerHarvestResult>(apiPath, parameters, SuccessWildMandrake, Fail_HarvestWildMandrake);
    }

    void Fail_HarvestWildMandrake(int result, string msg) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
    }

    /// <summary>
    /// On success, the book entry, name label, coins and voice use the mandrake_id, rare and money
    /// returned by the server, while the effect sprite uses the name rolled in
    /// GetHarvestWildMandrake. A reply with success false only hides the connection indicator.
    /// </summary>
    void SuccessWildMandrake(WildFlowerHarvestResult result) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        if (result.success) {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
            msystem.SaveBookData(result.rare, result.mandrake_id);

            GameObject mandFx = Instantiate(GetMandrakeFX, new Vector3(-480f, 480f, -350f), Quaternion.identity) as GameObject;

            this.mandFx = mandFx.transform.FindChild("Fx_mandrake").gameObject;
            this._mFX = this.mandFx.GetComponent<tk2dBaseSprite>();
            this._mFX.SwitchCollectionAndSprite(col_wf, 0);
            this._mFX.spriteId = this._mFX.GetSpriteIdByName(GetMandrake_Sprite);

            this._mFXP = this.mandFx.GetComponent<PlayMakerFSM>();

            // The effect's master flag is set when the book count for this mandrake and rarity
            // equals LoadBookMax, checked after SaveBookData so the new entry is included.
            if (msystem.LoadBookData(result.rare, result.mandrake_id) == msystem.LoadBookMax(result.mandrake_id)) {
                this._mFXP.Fsm.Variables.GetFsmBool("master").Value = true;
            } else {
                this._mFXP.Fsm.Variables.GetFsmBool("master").Value = false;
            }

            string msg_zoo = msystem.TextLoad(254) + " " + OwlDataAssetManager.Instance.GetDataById("mandrakeList", "category_name", result.mandrake_id.ToString()) + System.Environment.NewLine + OwlDataAssetManager.Instance.GetDataById("mandrakeList", "character_name", result.mandrake_id.ToString());
            mandFx.transform.FindChild("name_txt").gameObject.GetComponent<UISysFontLabel>().Text = msg_zoo;

            // Selects the effect's animation by rarity, using the rarity's text form as the event
            // name.
            this._mFXP.Fsm.Event(result.rare.ToString());

            GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, true, 1);
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().GetCoin(0);

            if (OwlDataAssetManager.Instance.GetDataById("mandrakeList", "voice_on", result.mandrake_id.ToString()) == "1") {
                // The voice is picked by mandrake_id minus one, so id 1 plays entry 0.
                GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().GetMandrakeSE(result.mandrake_id - 1);
            }

            // State "1" is the same value SetWildMandrakeInfo treats as the harvested case; the
            // pot is reset and its button hidden.
            Memory.Instance.wild_MandrakeData_1["state"] = "1";

            myPot.transform.FindChild("myflower").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("reset");
            myPot.transform.FindChild("pot_btn").gameObject.SetActiveRecursively(false);

            myInfoWin.GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
        }
    }

    /// <summary>
    /// Kills whichever effect was spawned last, harvest or expire, since both overwrite _mFXP.
    /// </summary>
    void CloseMandrakeFx() {
        _mFXP.Fsm.Event("kill");
    }

    /// <summary>
    /// Expires the pot once its time is up, with no price; the reply goes to WildMandrakeRun just
    /// as a kick's does.
    /// </summary>
    void ExpireWildMandrake() {
        string apiPath = Memory.Instance.serverUrl + "ajax_ExpireWildFlower.aspx";
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("uuid", Memory.Instance.uuid);
        parameters.Add("user_key", Memory.Instance.userkey);
        parameters.Add("wild_flower_key", Memory.Instance.wild_MandrakeData_1["key"]);
        parameters.Add("slot", "1");
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ExpireWildFlowerResult>(apiPath, parameters, WildMandrakeRun, Fail_ExpireWildMandrake);
    }

    void Fail_ExpireWildMandrake(int result, string msg) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
    }

    /// <summary>
    /// Checks the player's balance in the currency named by wild_kick_price before sending: index 0
    /// selects the currency in LoadUserData and index 1 is the amount. With too little, the alert
    /// id is that currency index plus 6.
    /// </summary>
    public void KickWildMandrake() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();

        // 돈이나 별 체크해서 써주기
        if (msystem.LoadUserData()[msystem.GetPriceData("wild_kick_price")[0]] >= msystem.GetPriceData("wild_kick_price")[1]) {
            GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
            KickWildMandrakeSend();
        } else {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
            GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(msystem.GetPriceData("wild_kick_price")[0] + 6);
        }
    }

    /// <summary>
    /// Same endpoint as ExpireWildMandrake plus the price, sent as money when the currency is
    /// ItemType.COIN and as star otherwise, with the other field "0"; a coin price of 50 posts
    /// money 50 and star 0.
    /// </summary>
    void KickWildMandrakeSend() {
        string apiPath = Memory.Instance.serverUrl + "ajax_ExpireWildFlower.aspx";
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("uuid", Memory.Instance.uuid);
        parameters.Add("user_key", Memory.Instance.userkey);
        parameters.Add("wild_flower_key", Memory.Instance.wild_MandrakeData_1["key"]);

        if (msystem.GetPriceData("wild_kick_price")[0] == (int)ItemType.COIN) {
            parameters.Add("money", msystem.GetPriceData("wild_kick_price")[1].ToString());
            parameters.Add("star", "0");
        } else {
            parameters.Add("money", "0");
            parameters.Add("star", msystem.GetPriceData("wild_kick_price")[1].ToString());
        }

        parameters.Add("slot", "1");

        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<ExpireWildFlowerResult>(apiPath, parameters, WildMandrakeRun, Fail_KickWildMandrake);
    }

    void Fail_KickWildMandrake(int result, string msg) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38);
    }

    /// <summary>
    /// Handles both expire and kick replies. Positive money or star values go to ChangeUserData
    /// with false, type 1 for money and 2 for star. The mandrake shown is rolled locally with the
    /// same weights and rarity test as a harvest, but no book entry is saved for it.
    /// </summary>
    void WildMandrakeRun(ExpireWildFlowerResult result) {
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        bool changeUser = false;
        if (result.success) {
            if (result.money > 0) {
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.money, false, 1);
                changeUser = true;
            }

            if (result.star > 0) {
                GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, false, 2);
                changeUser = true;
            }

            Vector3 poppos = myPot.transform.FindChild("myflower").gameObject.transform.position;
            // The pop effect spawns 50 units above the flower and 50 units lower on z.
            Instantiate(this.popFx, new Vector3(poppos.x, poppos.y + 50f, poppos.z - 50f), Quaternion.identity);

            string MandId = GetMonthSeedMandrakeId(Memory.Instance.wild_MandrakeData_1["seed_id"]);
            string prob_val = string.Empty;
            string rare = string.Empty;

            if (msystem.LoadMasterCheck(MandId.ToInt()) && Random.Range(1, 101) <= System.Convert.ToInt32(OwlDataAssetManager.Instance.GetDataById("mandrakeList", "rare_chance", MandId)))	// 레어
            {
                prob_val = "sprite_rare";
                rare = "1";
            } else {
                prob_val = "sprite_normal";
                rare = "0";
            }   // end if

            string sprite = OwlDataAssetManager.Instance.GetDataById("mandrakeList", prob_val, MandId);

            GameObject mandFx = Instantiate(this.RunMandrakeFX, new Vector3(-480f, 480f, -350f), Quaternion.identity) as GameObject;

            this.mandFx = mandFx.transform.FindChild("Fx_mandrake").gameObject;
            this._mFX = this.mandFx.GetComponent<tk2dBaseSprite>();
            this._mFX.SwitchCollectionAndSprite(col_wf, 0);
            this._mFX.spriteId = this._mFX.GetSpriteIdByName(sprite);

            this._mFXP = this.mandFx.GetComponent<PlayMakerFSM>();
            this._mFXP.Fsm.Event(rare);

            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().WildMandrakeRunSE();

            if (OwlDataAssetManager.Instance.GetDataById("mandrakeList", "voice_on", MandId) == "1") {
                GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().GetMandrakeSE(MandId.ToInt() - 1);
            }

            Memory.Instance.wild_MandrakeData_1["state"] = "1";

            myPot.transform.FindChild("myflower").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("reset");
            myPot.transform.FindChild("pot_btn").gameObject.SetActiveRecursively(false);

            myInfoWin.GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
        }
    }

    /// <summary>
    /// Picks one of mid_1 to mid_3 by weight. With mid_prob_1 50, mid_prob_2 30 and mid_prob_3 20
    /// the bounds are 50, 80 and 100; Random.Range excludes its upper limit, so check falls in 1 to
    /// 100, and 65 lands in the second band and returns mid_2.
    /// </summary>
    string GetMonthSeedMandrakeId(string seedid) {
        Dictionary<int, Dictionary<string, string>> seed = OwlDataAssetManager.Instance.FindData("month_seed", "id", seedid);

        int prior_sum = 0;
        for (int i = 1; i <= 3; i++) {
            if (seed[0]["mid_prob_" + i] != "0") prior_sum += seed[0]["mid_prob_" + i].ToInt();
        }

        int prior_1 = seed[0]["mid_prob_1"].ToInt();
        int prior_2 = prior_1 + seed[0]["mid_prob_2"].ToInt();
        int prior_3 = prior_2 + seed[0]["mid_prob_3"].ToInt();

        int check = Random.Range(1, prior_sum + 1);
        int checkindex = 0;

        if (0 < check && prior_1 >= check) {
            checkindex = 1;
        } else if (prior_1 < check && prior_2 >= check) {
            checkindex = 2;
        } else if (prior_2 < check && prior_3 >= check) {
            checkindex = 3;
        }

        return seed[0]["mid_" + checkindex];
    }

    /// <summary>
    /// Opens the icon panel with the month_seed rows for the current seed id.
    /// </summary>
    void Open_iconList() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        Dictionary<int, Dictionary<string, string>> seed = OwlDataAssetManager.Instance.FindData("month_seed", "id", Memory.Instance.wild_MandrakeData_1["seed_id"]);
        GameObject icons = Instantiate(this.iconList_Panel, new Vector3(-800f, 0f, (-350f)), Quaternion.identity) as GameObject;
        icons.GetComponent<wild_poticons>().ShowIconPanel(seed);
    }

    /// <summary>
    /// Spawns the heart effect at a fixed x and y offset from the Camera object, with a fixed z.
    /// </summary>
    public void ShowHeartFx() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().GetHeartUpSE();
        Vector3 cameraPos = GameObject.Find("Camera").gameObject.transform.position;
        Instantiate(this.HeartFx, new Vector3(cameraPos.x + 330f, cameraPos.y + 520f, -320f), Quaternion.identity);
    }

    /// <summary>
    /// Opens the help list panel, which builds its own content through ShowHelpList.
    /// </summary>
    void Show_friendList() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        GameObject help_list = Instantiate(this.helpList_Panel, new Vector3(-800f, 0f, -400f), Quaternion.identity) as GameObject;
        help_list.GetComponent<wild_helplist>().ShowHelpList();
    }


    /// <summary>
    /// Cached bundle; a non-null value means the collection and atlases were already loaded.
    /// </summary>
    AssetBundle get_AssetBundle_WF;
    /// <summary>
    /// useItem turns on the shop countdown in Update; _shopseedmsg and shopseeditemname are the
    /// label and item name it rewrites each frame.
    /// </summary>
    bool useItem;
    UISysFontLabel _shopseedmsg;
    string shopseeditemname;
}
