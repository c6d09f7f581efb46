/*
 * Holds one shared instance of app-wide settings and state, created lazily by Instance and
 * replaced wholesale by Reset. Creating it reads the server addresses from environment variables
 * and, through a field initializer, the Android update link from the setting table. The fields
 * fall into constants, values from the data tables, account data, saved game state, screen state
 * and loaded assets. Apart from that initializer and the constructor, only default values are set
 * here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The settings and state of the whole app, kept across scenes. The game only reads and writes
/// its fields; the fields it never writes are the constants set here.
/// </summary>
public class Memory {
	/// <summary>
	/// Null until the first read of Instance or a call to Reset.
	/// </summary>
	static Memory instance;
	public static Memory Instance {
		get {
			// Built on first access; later reads return the same object until Reset swaps it.
			if(instance == null) instance = new Memory();
			return instance;
		}
	}

	/// <summary>
	/// A fresh Memory, as at the start of the app (tests start from it).
	/// </summary>
	public static void Reset(){
		// Callers that kept the earlier object still hold it and its old values.
		instance = new Memory();
	}

	/// <summary>
	/// Field initializers run before this body, so the UpdateLink_ANDROID lookup has already
	/// happened. FindData(...)[0] throws when the setting table has no row of that name, and
	/// construction fails.
	/// </summary>
	Memory(){
		// Without GAME_SERVER_URL the built-in local default is used; without GAME_RESOURCE_URL,
		// resources come from the same server as serverUrl.
		serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
		serverUrl_Resource = Environment.GetEnvironmentVariable("GAME_RESOURCE_URL") ?? serverUrl;
	}

	//>> constants (never written by the game)
	public string serverUrl;
	public string serverUrl_Resource;
	/// <summary>
	/// Joined into bundle URLs as resource address + folder + "/Android/". With a resource address
	/// ending in "/", the patch list is at .../AssetBundles/Android/PatchList.txt.
	/// </summary>
	public string AssetBundlesFolder = "AssetBundles";
	public string CheckVersionFolder = "Check";
	public string CheckVersion = "1.0.0";
	public string Version = "1.0.0";
	public string nowVersion = "release";
	public string SavePath = "save.txt?tag=";
	public string CryptOcode = "mandrake";
	/// <summary>
	/// Cast from the enum, so the slot id follows the value of ItemType.WATERINGCAN.
	/// </summary>
	public int WateringPotSlotID = (int)ItemType.WATERINGCAN;
	public int rainReduceTime = 5;
	public float heart_gage = 1f;
	public float musicvolum_max = 1f;
	public float soundvolum_max = 1f;
	public bool touch = true;

	//>> from the setting table
	/// <summary>The version check runs before the download, so the link starts from the shipped settings.</summary>
	public string UpdateLink_ANDROID = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "UpdateLink_ANDROID")[0]["value"];
	public string UpdateLink_IOS;
	public string ReviewLink_ANDROID;
	public string ReviewLink_IOS;
	public int heartMax;
	public int heartGetMax;
	public int secretProb;
	public int wateringPotMax;
	public double WateringTime;
	public int potLvMax;
	public string month_event_notice;
	public string month_event_banner;
	public string month_event_notice_android;
	public string month_event_banner_android;
	public int nowWildMandrakeId;
	public string month_kick_enable;
	public string month_bonus_enable;
	public int month_event_prob1;
	public int month_event_prob2;
	public int month_event_prob3;
	public int month_event_prob4;
	public int month_event_prob5;
	public int month_event_prob6;
	public int[] secretProb_v2 = new int[4];
	public int[] secretProb_boost = new int[4];
	public int[] mandprob = new int[19];
	/// <summary>
	/// Starts empty, unlike the table-fed dictionaries below, which stay null until assigned.
	/// </summary>
	public List<int> mandprobindex = new List<int>();
	public int[] pLv_mRange = new int[8];
	public Dictionary<int, Dictionary<string, string>> GetMandrakeList;
	public Dictionary<int, Dictionary<string, string>> GetIllustInfo;
	public Dictionary<string, int> mdataKey;
	public Dictionary<string, int> mCate;

	//>> account
	public string uuid;
	public string userkey;
	public string userid;
	public string usernick;
	public string pushconfig;
	public bool facebookCheck;
	public bool redown;
	public int DDayCount;
	public int DRewardRecv;
	public DateTime DRestTime;
	public int friendcount;
	public int friendMax;
	public Dictionary<int, Dictionary<string, string>> recv_FriendList;

	//>> saved game state
	public string LoadUserData;
	public string LoadIllustData;
	/// <summary>
	/// Fixed lengths whose entries are null until filled.
	/// </summary>
	public string[] LoadEventData = new string[4];
	public string[] LoadCoolTime = new string[16];
	public string[] LoadFlowerData = new string[17];
	/// <summary>
	/// These start empty, so Get and GetTableKey answer 0 for every id until a parsed list replaces
	/// them.
	/// </summary>
	public DataSlotList LoadBookDataNormal = new DataSlotList();
	public DataSlotList LoadBookDataRare = new DataSlotList();
	public DataSlotList LoadShopItem = new DataSlotList();
	public DataSlotList LoadTutoData = new DataSlotList();
	public Dictionary<string, string> wild_MandrakeData_1;

	//>> screens
	public string toScene = "main";
	public string fromScene;
	public int shopCate;
	public int book_cate;
	public string mandrakeDetail;
	public int mandrakeDetailCate;
	public int mandrakeRare;
	public int GroupDetail;
	public int ShowIllust;
	public int eventIdGlobal;
	public int eventTypeGlobal;
	public string revieweven;
	public bool notThisTime_Review;
	public bool ShowAchieve;
	public bool checkWildMandrake;
	public bool newWildMandrake;
	public int MainBGM;
	public float musicvolum;
	public float soundvolum;

	//>> loaded assets
	public GameObject ShopPanel;
	public GameObject friendPanel;
	public GameObject housePanel;
	public GameObject optionPanel;
	public GameObject mailPanel;
	public string loadingillustName;
	public GameObject loadingillust1;
	public UnityEngine.Object loadingillust2;
	public UnityEngine.Object loadingillust3;
	public UnityEngine.Object loadingillust4;
	public AudioClip[] mandrakeVoice;
	public UnityEngine.Object mandrake_icon_collection;
	public List<object> mandrake_icon_atlas;
	public List<object> mandrake_icon_mat;
	public UnityEngine.Object illust_icon_collection;
	public UnityEngine.Object illust_icon_atlas;
	public UnityEngine.Object illust_icon_mat;
	public UnityEngine.Object illust_friend_collection;
	public UnityEngine.Object illust_friend_atlas;
	public UnityEngine.Object illust_friend_mat;
	public UnityEngine.Object house_room_collection;
	/// <summary>
	/// The house lists start empty and can be added to at once; the other List&lt;object&gt; asset
	/// fields stay null until assigned.
	/// </summary>
	public List<object> house_room_atlas = new List<object>();
	public List<object> house_room_mat = new List<object>();
	public UnityEngine.Object house_chara_collection;
	public UnityEngine.Object house_chara_ani;
	public List<object> house_chara_atlas = new List<object>();
	public List<object> house_chara_mat = new List<object>();
	public UnityEngine.Object mandrake_fx_collection;
	public List<object> mandrake_fx_atlas;
	public List<object> mandrake_fx_mat;
	public UnityEngine.Object wild_flower_collection;
	public List<object> wild_flower_atlas;
	public List<object> wild_flower_mat;
	public UnityEngine.Object story_collection;
	public UnityEngine.Object story_atlas;
	public UnityEngine.Object story_mat;
	public UnityEngine.Object story_ani;
}
