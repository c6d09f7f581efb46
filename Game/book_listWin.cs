/*
 * Collection book window. ListType chooses the owned/total counter shown in the title in
 * parentheses, and what is prepared: the mandrake list is built at once, while the story view
 * first loads the House_room asset bundle. The category buttons store the filter in
 * Memory.Instance.mandrakeDetailCate, which book_list_mandrake reads when it rebuilds. Closing
 * unloads the bundle only if it finished loading.
 */
using UnityEngine;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class book_listWin : MonoBehaviour {
	public string ListType;
	public GameObject title;
	public GameObject listPanel;
	
	/// <summary>
	/// Kept so CloseWin can unload the bundle; get_asset tells whether it was ever set.
	/// </summary>
	AssetBundle get_AssetBundle_room;
	bool get_asset;
	
	void Start () {
		string tmpTitle = string.Empty;
		
		get_asset = false;
		
		switch(ListType){
		case "mandrake":
			tmpTitle = msystem.GetAllMandrakeCount() + "/" + msystem.GetFullMandrakeCount();
			listPanel.GetComponent<book_list_mandrake>().StartList();
			break;
			
		case "illust":
			tmpTitle = msystem.GetIllustHaveCount() + "/" + msystem.GetFullIllustCount();
			break;
			
		case "story":
			tmpTitle = msystem.GetStoryCount() + "/" + msystem.GetFullStoryCount();
			LoadHouseRoomResource();
			break;
		}
		
		title.GetComponent<UILabel>().text = string.Format ("({0})", tmpTitle);
	}
	
	
	
	/// <summary>
	/// The connection indicator stays up until SetHouseRoomResource hides it.
	/// </summary>
	void LoadHouseRoomResource()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("House_room.unity3d", SetHouseRoomResource);
	}
	
	/// <summary>
	/// Stores the Room sprite collection in Memory, then loads one atlas texture and one material
	/// per collection texture, named atlas0, atlas1 and so on. Both are appended to the shared
	/// lists in Memory.
	/// </summary>
	void SetHouseRoomResource(AssetBundle tmp_AssetBundle)
	{
		//Room sprite collection 
		Memory.Instance.house_room_collection = tmp_AssetBundle.Load("Room", typeof (tk2dSpriteCollectionData));
		
		//Room atlas 
		tk2dSpriteCollectionData temp_collection = Memory.Instance.house_room_collection as tk2dSpriteCollectionData;
		for(int i = 0; i < temp_collection.textures.GetLength(0); i++){
			Memory.Instance.house_room_atlas.Add(tmp_AssetBundle.Load(string.Format("atlas{0}", i)));
			Memory.Instance.house_room_mat.Add(tmp_AssetBundle.Load(string.Format("atlas{0} material", i)));
		}
		
		get_AssetBundle_room = tmp_AssetBundle;
		
		get_asset = true;
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
	}
	
	void CloseWin(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		
		// Unload(true) also destroys the objects loaded from the bundle, including the ones added
		// to Memory.
		if (get_asset) get_AssetBundle_room.Unload(true);
		
		Destroy(this.gameObject);
	}
	
	
	/// <summary>
	/// Category 0 shows all mandrakes; categories 1 to 4 filter by attr in book_list_mandrake.
	/// </summary>
	void ViewCateAll(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		Memory.Instance.mandrakeDetailCate = 0;
		listPanel.GetComponent<book_list_mandrake>().StartList();
	}
	void ViewCate1(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		Memory.Instance.mandrakeDetailCate = 1;
		listPanel.GetComponent<book_list_mandrake>().StartList();
	}
	void ViewCate2(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		Memory.Instance.mandrakeDetailCate = 2;
		listPanel.GetComponent<book_list_mandrake>().StartList();
	}
	void ViewCate3(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		Memory.Instance.mandrakeDetailCate = 3;
		listPanel.GetComponent<book_list_mandrake>().StartList();
	}
	void ViewCate4(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		Memory.Instance.mandrakeDetailCate = 4;
		listPanel.GetComponent<book_list_mandrake>().StartList();
	}
	
	
	
}
