/*
 * Runs the house screen. StartHouse loads the room asset bundle; its callback stores the room
 * sprite collection and atlases in Memory and then loads the character bundle. That callback
 * stores the character collection, atlases and stand animation, then calls ViewUserState. This
 * chain sets the order, because the house view and the room and character sprites read those
 * Memory entries. UnloadBundle closes any open group, frees both bundles and destroys the screen,
 * and a review prompt can request a reward from the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class mandrakehousemain : MonoBehaviour
{
	public GameObject	loadingScreen;
	public GameObject	GoShopUI;
	public GameObject 	ShowReviewWin;
	
	private int			nowFloor;
	
	public GameObject	scroll_panel;
	public GameObject	event_ui;
	public GameObject	openRoom;
	/// <summary>
	/// Prefab of the mandrake detail card that housemandrakechr instantiates.
	/// </summary>
	public GameObject	mandrakeDetail;
	
	/// <summary>
	/// The review window on screen, created by ViewUserState and destroyed by NotThisTime or
	/// GetRewardReview.
	/// </summary>
	private GameObject ReviewPanel;
	
	private Dictionary<string,string>	getGroupData;
	
	private Dictionary<string, GameObject> get_chara;
	
	private AssetBundle	get_AssetBundle_room;
	private AssetBundle	get_AssetBundle_chara;
	
	/// <summary>
	/// True only from a finished character-bundle load until UnloadBundle, so bundles that were
	/// never stored are never unloaded.
	/// </summary>
	private bool		nowLoadAssetBundle;
	
	public void	StartHouse()
	{
		event_ui.SetActiveRecursively(false);
		
		LoadHouseRoomResource();
	}
	
	private void	LoadHouseRoomResource()
	{	
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("House_room.unity3d", SetHouseRoomResource);
	}
	
	private void	SetHouseRoomResource(AssetBundle tmp_AssetBundle)
	{
		// 어트라스와 맵
		Memory.Instance.house_room_collection = tmp_AssetBundle.Load("Room", typeof(tk2dSpriteCollectionData));
		
		tk2dSpriteCollectionData room_collection = Memory.Instance.house_room_collection as tk2dSpriteCollectionData;
		
		// One atlas and one material are loaded for each texture, named atlas0, "atlas0 material",
		// atlas1 and so on, and added to Memory's lists.
		for(int i = 0 ; i < room_collection.textures.GetLength(0) ; i++)
		{
			Memory.Instance.house_room_atlas.Add(tmp_AssetBundle.Load(string.Format("atlas{0}" , i)));
			Memory.Instance.house_room_mat.Add(tmp_AssetBundle.Load(string.Format("atlas{0} material" , i)));
		}
		
		get_AssetBundle_room = tmp_AssetBundle;
		
		LoadHouseCharaResource();
	}
	
	private void	LoadHouseCharaResource()
	{	
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("House_chara.unity3d", SetHouseCharaResource);
	}
	
	private void	SetHouseCharaResource(AssetBundle tmp_AssetBundle)
	{
		
		// 어트라스와 맵
		Memory.Instance.house_chara_collection = tmp_AssetBundle.Load("chara_room_atlas", typeof(tk2dSpriteCollectionData));
		
		tk2dSpriteCollectionData chara_collection = Memory.Instance.house_chara_collection as tk2dSpriteCollectionData;
		
		for(int i = 0 ; i < chara_collection.textures.GetLength(0) ; i++)
		{
			Memory.Instance.house_chara_atlas.Add(tmp_AssetBundle.Load(string.Format("atlas{0}" , i)));
			Memory.Instance.house_chara_mat.Add(tmp_AssetBundle.Load(string.Format("atlas{0} material" , i)));
		}
		
		Memory.Instance.house_chara_ani = tmp_AssetBundle.Load("room_stand", typeof(tk2dSpriteAnimation));
		
		get_AssetBundle_chara = tmp_AssetBundle;
		
		nowLoadAssetBundle = true;
		
		// Runs only now, because both collections and the animation are in place.
		ViewUserState();
	}
	
	public void	UnloadBundle()
	{
		closeGroup();
		
		// Unload(true) also destroys the objects already loaded from the bundles, so sprites that
		// depend on them stop working.
		if (nowLoadAssetBundle == true)
		{
			get_AssetBundle_room.Unload(true);
			get_AssetBundle_chara.Unload(true);
			
			nowLoadAssetBundle = false;
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Does nothing unless a room is open; clearing openRoom makes a repeat call do nothing.
	/// </summary>
	public void	closeGroup()
	{
		if (openRoom != null)
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
			
			event_ui.SetActiveRecursively(false);
			openRoom.GetComponent<PlayMakerFSM>().Fsm.Event("close");
			openRoom = null;
		}
	}
	
	/// <summary>
	/// Rebuilds the whole house view; the illustration slots also call this after opening the
	/// viewer.
	/// </summary>
	public void		ViewUserState()
	{
		Memory.Instance.fromScene = "house";
		transform.FindChild("house1").GetComponent<house_view>().ViewHouseStart();
		
		// The prompt appears only when tutorial 150 is not saved, notThisTime_Review is unset and
		// the player holds at least 10 mandrakes.
		if (msystem.CheckTutoData(150) == false && !Memory.Instance.notThisTime_Review && msystem.GetAllMandrakeCount() >= 10)
		{
			Vector3 camPoint = GameObject.Find("Camera").gameObject.transform.position;
			// Placed at the camera position plus (320, 480), at z -500.
			ReviewPanel = Instantiate(ShowReviewWin, new Vector3(camPoint.x + 320 , camPoint.y + 480 , -500), Quaternion.identity) as GameObject;
			ReviewPanel.GetComponent<goto_review>().mainPanel = gameObject;
		}
	}
	
	public void		NotThisTime()
	{
		// The flag keeps ViewUserState from showing the prompt again.
		Memory.Instance.notThisTime_Review = true;
		
		Destroy(ReviewPanel);
	}
	
	public void	PlayHouseBgm()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().HouseBG();
	}
	
	/// <summary>
	/// Sends tutorial 150's current count and that count plus one, a star amount taken from the
	/// "review_eru" setting row, and zero money and hearts. The connection indicator stays up until
	/// a callback hides it.
	/// </summary>
	public void		SaveReviewAward()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
		string url = Memory.Instance.serverUrl + "ajax_TutorialRewardForCurrency.aspx";
		
        var args = new Dictionary<string, string>();

        args.Add("user_key", Memory.Instance.userkey);
		
		args.Add("uuid" , Memory.Instance.uuid);
		args.Add("tutorial_key" , Memory.Instance.LoadTutoData.GetTableKey(150).ToString());
        args.Add("tutorial_id" , "150");
        args.Add("tutorial_current_value" , msystem.LoadTutoCount(150).ToString());
        args.Add("tutorial_next_value" , (msystem.LoadTutoCount(150) + 1).ToString());
		
		args.Add("money", "0");
        args.Add("star", OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting" , "name" , "review_eru")[0]["value"]);
        args.Add("heart" , "0");
        
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<TutorialRewardForCurrencyResult>(url, args,
                GetRewardReview, Fail_Connection);
	}
	
	/// <summary>
	/// Ignores its code and message and always shows alert 38.
	/// </summary>
	private void	Fail_Connection(int result , string msg)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
	}
	
	private void	GetRewardReview(TutorialRewardForCurrencyResult result)
	{
		// On success the tutorial is saved, the stars are applied, the review link opens and the
		// indicator is hidden. Any other result goes through Fail_Connection with code 999.
		if(result.result == (int)GlobalConsts.ErrorNumber.Success)
        {
            msystem.SaveTutoData(result.tutorial_id, 1);
            
            GameObject.Find("main").gameObject.GetComponent<ingame>().ChangeUserData(result.star, true, 2 , false);
            
            Application.OpenURL(Memory.Instance.ReviewLink_ANDROID);
            
            GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        }
        else
        {
            Fail_Connection(999 , "fail reward review");
        }
		
		// Runs on both branches, so the review window closes whether or not the reward succeeded.
		Destroy(ReviewPanel);
	}
}
