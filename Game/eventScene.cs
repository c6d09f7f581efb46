/*
 * Plays a purchased or replayed story. StartStory reads the chosen event from Memory.Instance,
 * works out its rewards, loads the page rows and requests the story asset bundle. The bundle's
 * callback stores the story sprite data globally and opens the start page. Pages are shown one at
 * a time by PlayEvent, driven by PagePrev and PageNext, and PageView shows all text at once. After
 * the last page a purchased story steps through reward screens 0 to 3 in ShowResultCurrent.
 * StoryEnd then unloads the bundle and destroys this scene object, in some cases after spawning a
 * tutorial window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;

public class eventScene : MonoBehaviour {
	
	/// <summary>
	/// Slot i-1 matches the eve_m{i} and flip_m{i} columns of each page row.
	/// </summary>
	public GameObject[] eve_chara = new GameObject[4];
	public int eventType;
	public int eventId;
	public GameObject loadLevel;
	public GameObject connectServer;
	public GameObject alertWindow;

	public GameObject illustObj;
	
	public GameObject event_window;
	public GameObject event_view;
	public GameObject event_result;

	public GameObject start_title1;
	public GameObject eve_bg;
	public GameObject eve_title;
	public GameObject eve_btn_next;
	public GameObject eve_btn_view;
	public GameObject eve_text;
	public GameObject eve_veiw_txt;


	public GameObject tutoWin;

	Dictionary<string, string> getEvent;
	int totalEventDetailCount;
	/// <summary>
	/// Page rows keyed from 0; PlayEvent, CheckBtn and PageView assume keys 0 to
	/// totalEventDetailCount-1.
	/// </summary>
	Dictionary<int, Dictionary<string, string>> EventDetailDB;
	
	int nowEventPage;
	/// <summary>
	/// -1 means no page shown yet; PlayEvent compares against the previously shown page to decide
	/// which animations to restart.
	/// </summary>
	int shownEventPage = -1;

	soundControl _sound;
	/// <summary>
	/// Filled by GetResultList and read by ShowResultCurrent; a zero entry skips that reward
	/// screen.
	/// </summary>
	int[] ResultListValue = new int[4];
	GameObject connectObj;

	/// <summary>
	/// Index of the current reward screen; it only increases, in ResultCompBtn.
	/// </summary>
	int ResultCurrentNo;

	bool ShowTutorial;

	AssetBundle get_AssetBundle;

	/// <summary>
	/// eventBtn calls this right after instantiating the scene; every other method depends on the
	/// state set here.
	/// </summary>
	public void StartStory () {
		event_window.SetActiveRecursively(false);
		event_view.SetActiveRecursively(false);
		event_result.SetActiveRecursively(false);

		_sound = GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>();
		_sound.SetLoop(false);
		_sound.MainBGM(3);

		eventType = Memory.Instance.eventTypeGlobal;
		eventId  = Memory.Instance.eventIdGlobal;
		getEvent = msystem.LoadEventData (eventType, eventId);
		GetResultList ();

		EventDetailDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData ("eventdetail", "eve_key", getEvent ["eve_msg"]);
		totalEventDetailCount = EventDetailDB.Count;

		LoadAssetStory();
	}

	public void LoadAssetStory()
	{

		// Only page 0's gid chooses the bundle, so every page draws on it; gid 5 gives
		// "Story_Group_5.unity3d".
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Story_Group_"+ string.Format("{0}.unity3d", EventDetailDB[0]["gid"]), SetStoryResource);
	}
	
	private void SetStoryResource(AssetBundle tmp_AssetBundle)
	{
		// Stored on Memory.Instance, where PlayEvent reads story_ani; the animation name pads gid
		// to two digits, so gid 5 loads "eve_ani_05".
		Memory.Instance.story_collection = tmp_AssetBundle.Load("Story_Atlas_"+EventDetailDB[0]["gid"], typeof(tk2dSpriteCollectionData));
		Memory.Instance.story_atlas = tmp_AssetBundle.Load("atlas0");
		Memory.Instance.story_mat = tmp_AssetBundle.Load("atlas0 material");
		Memory.Instance.story_ani = tmp_AssetBundle.Load(string.Format("eve_ani_{0:D2}",EventDetailDB[0]["gid"].ToInt()), typeof(tk2dSpriteAnimation));
		
		// Kept so StoryEnd or ShowTutoWin can unload it.
		get_AssetBundle = tmp_AssetBundle;
		LoadStoryResource();
	}
	
	void LoadStoryResource(){

		GameObject.Find ("main").gameObject.GetComponent<ingame>().HideConnectionSever ();

		transform.FindChild ("startPage").gameObject.GetComponent<PlayMakerFSM> ().Fsm.Variables.GetFsmBool ("touch").Value = true;
		transform.FindChild ("startPage").gameObject.GetComponent<PlayMakerFSM> ().Fsm.Event ("next");
		// Joins the event title with the group title from eventlist; the two characters "/n" in
		// the data become line breaks.
		start_title1.GetComponent<UISysFontLabel> ().Text = getEvent ["eve_title"] + System.Environment.NewLine + OwlDataAssetManager.Instance.GetDataById ("eventlist", "title", getEvent ["group_id"]).Replace ("/n", System.Environment.NewLine);
		
		
	}
	
	void ShowEventContent () {
		GameObject.Find ("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		_sound.MainBGM(2);
		_sound.SetLoop(true);
		
		// The background comes from the house room collection, not the story bundle; eve_bg 3
		// selects sprite "room_3".
		tk2dSpriteCollectionData cd = Memory.Instance.house_room_collection as tk2dSpriteCollectionData;
		eve_bg.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(cd,0);
		eve_bg.GetComponent<tk2dBaseSprite>().spriteId = eve_bg.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("room_"+getEvent["eve_bg"]);
		
		eve_title.GetComponent<UISysFontLabel>().Text = getEvent["eve_title"]+ System.Environment.NewLine +OwlDataAssetManager.Instance.GetDataById("eventlist","title",getEvent["group_id"]).Replace("/n", System.Environment.NewLine);
		
		event_window.SetActiveRecursively(true);
		PlayEvent (nowEventPage);
		
	}

	void PlayEvent(int nowPage){
		string text = EventDetailDB [nowPage] ["text"];
		text = text.Replace ("/n", System.Environment.NewLine);
		eve_text.GetComponent<UISysFontLabel> ().Text = text;

		// "null" is the marker for an empty character slot in the page data; before the first page
		// shown every slot counts as empty.
		string[] preAni = new string[4]{"null","null","null","null"};
		// i runs 1 to 4 to match the column names, and i-1 indexes the arrays.
		for (int i = 1; i <= 4; i++) {
			if(shownEventPage>=0){
				preAni[i-1] = EventDetailDB [shownEventPage] ["eve_m"+i];
			}
			if(EventDetailDB [nowPage] ["eve_m"+i]=="null"){
				eve_chara[i-1].SetActiveRecursively(false);
			}else{
				eve_chara[i-1].SetActiveRecursively(true);
				tk2dAnimatedSprite eve_anim = eve_chara[i-1].GetComponent<tk2dAnimatedSprite>();
				eve_anim.anim = Memory.Instance.story_ani as tk2dSpriteAnimation;
				// The animation restarts only when a slot's clip differs from the page shown before,
				// so a character that stays keeps playing.
				if(preAni[i-1].ToString() != EventDetailDB [nowPage] ["eve_m"+i])
				{
					eve_anim.Play(EventDetailDB [nowPage] ["eve_m"+i]);
				}
				
				// FlipX mirrors the sprite each call, so it is called only when the page's flip ("y")
				// differs from the facing shown.
				if((EventDetailDB [nowPage] ["flip_m"+i]=="y") != (eve_anim.scale.x < 0)){
					eve_anim.FlipX ();
				}
			}
		}
		// Recorded after the loop so the next call compares against this page.
		shownEventPage = nowPage;
		CheckBtn (nowPage);
	}

	void CheckBtn(int nowPage){
		if(nowPage<totalEventDetailCount){
			eve_btn_next.SetActiveRecursively(true);
		}else{
			eve_btn_next.SetActiveRecursively(false);
		}

		// On the last page the view-all button appears and the next button takes the check sprite;
		// PageNext on that page starts EventResult.
		if(nowPage == totalEventDetailCount-1){
			eve_btn_view.SetActiveRecursively(true);
			eve_btn_next.GetComponent<UISprite>().spriteName = "tuto_textbox_btn_checkbig";
		}else{
			eve_btn_view.SetActiveRecursively(false);
			eve_btn_next.GetComponent<UISprite>().spriteName = "tuto_textbox_btn_big";
		}
	}

	void PagePrev () {
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().SysTouchSE ();
		if (nowEventPage > 0) {
			nowEventPage--;
			PlayEvent (nowEventPage);
		}
	}

	void PageNext () {
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().SysTouchSE ();
		// With 5 pages, indexes 0 to 3 advance, and at index 4 the result sequence begins.
		if (nowEventPage < totalEventDetailCount - 1) {
			nowEventPage++;
			PlayEvent (nowEventPage);
		} else if (nowEventPage == totalEventDetailCount - 1) {
			EventResult ();
		}
	}

	void PageView () {
		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().SysTouchSE ();
		string text = string.Empty;
		// Each page is prefixed with two line breaks, so the combined text starts with them.
		for (int i = 0; i < totalEventDetailCount; i++) {
			text = text + System.Environment.NewLine + System.Environment.NewLine + EventDetailDB [i] ["text"];
		}
		eve_veiw_txt.GetComponent<UISysFontLabel> ().Text = text.Replace ("/n", System.Environment.NewLine);

		event_view.SetActiveRecursively (true);
	}

	void HideEvent () {
		event_view.SetActiveRecursively(false);
	}

	void GetResultList () {
		ResultListValue [0] = 0;//eve_bg
		ResultListValue [1] = 0;//check complete or not
		ResultListValue [2] = 0;//check illust unlock
		ResultListValue [3] = 0;//check set of eventData true ? cant get illust : can get illust ?

		// Types 1 and 3 set entry 1 and, once CheckEventData reports the group complete, entries 2
		// and 3 and Memory.Instance.ShowIllust; type 2 sets only entry 0 to the eve_bg room; any
		// other type leaves all four at zero.
		if (eventType == 1) {
			ResultListValue [1] = 1;
			if (CheckEventData (1)){
				ResultListValue [3] = 1;
				ResultListValue [2] = Convert.ToInt32(getEvent["illust_peace"]);
				Memory.Instance.ShowIllust = ResultListValue [2];
			}
		} else if (eventType == 2) {
			ResultListValue [0] = Convert.ToInt32 (getEvent ["eve_bg"]);
		} else if (eventType == 3) {
			ResultListValue [1] = 1;
			if (CheckEventData (3)){
				ResultListValue [3] = 1;
				ResultListValue [2] = Convert.ToInt32(getEvent["illust_peace"]);
				Memory.Instance.ShowIllust = ResultListValue [2];
			}
		}
	}

	/// <summary>
	/// Finds every story row of the same group in table event1 or event3 and returns true only when
	/// msystem.CheckEvent holds for each. An empty group returns true since 0 &gt;= 0, and a single
	/// unseen row falls through to false.
	/// </summary>
	bool CheckEventData (int etype) { //check every story this group
		Dictionary<int, Dictionary<string, string>> dicSearch = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData (string.Format("event{0}", etype), "group_id", getEvent ["group_id"]);
		int countTrue = 0;
		if (dicSearch.Count == 1) {
			if (msystem.CheckEvent (etype, Convert.ToInt32 (dicSearch [0] ["id"]))) {
				return true;
			}
		} else {
			for (int i = 0; i < dicSearch.Count; i++) {
				if (msystem.CheckEvent (etype, Convert.ToInt32 (dicSearch [i] ["id"]))) {
					countTrue++;
				}
			}
		}

		if (countTrue >= dicSearch.Count) {
			return true;
		}
		return false;
	}

	void EventResult () {

		// eventBtn sets revieweven to "false" before a purchased story starts; any other value
		// skips the rewards.
		if (Memory.Instance.revieweven == "false") {
			ShowResultCurrent (ResultCurrentNo);
		}else{
			MoveHouse();
		}
	}

	/// <summary>
	/// ResultCompBtn advances the index and calls back here, so zero entries are skipped in turn.
	/// For type 2 with room 4, index 0 shows the room page; on the next ResultCompBtn, 1 to 3 are
	/// zero and 4 ends the story. Index 3 opens the illust only when entry 2 is positive.
	/// </summary>
	void ShowResultCurrent(int result_no){

		print("ShowResultCurrent "+result_no);

		if (result_no > 3) {
			MoveHouse ();
		}else if(result_no == 3 && ResultListValue [2] > 0){
			ShowIllustPanel ();
		}else if(ResultListValue[result_no] == 0){
			ResultCompBtn();
		}else{
			ResultPageView(result_no);
		}
	}
	
	/// <summary>
	/// Index 0 shows the room sprite and sends "showhouse" to the panel's FSM; 1 and 2 share the
	/// puzzle image with different texts and send "start".
	/// </summary>
	public void ResultPageView(int result_no){
		string text = string.Empty;
		string resultEvent = "start";

		UnityEngine.GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().LevelUpSE ();
		switch (result_no){
		case 0:
			text = msystem.TextLoad (107);
			GameObject roomObj = event_result.transform.FindChild ("image_3").gameObject;
			tk2dSpriteCollectionData cd = Memory.Instance.house_room_collection as tk2dSpriteCollectionData;
			roomObj.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(cd,0);
			roomObj.GetComponent<tk2dBaseSprite>().spriteId = roomObj.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("room_"+ResultListValue [result_no]);
			resultEvent = "showhouse";
			break;
		case 1:
			text = msystem.TextLoad(153);
			event_result.transform.FindChild("image_0").gameObject.transform.FindChild("image").gameObject.GetComponent<UISprite>().spriteName = "UI_puzzle";
			event_result.transform.FindChild("image_0").gameObject.transform.FindChild("image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			break;
		case 2:
			text = msystem.TextLoad (154);
			event_result.transform.FindChild ("image_0").gameObject.transform.FindChild ("image").gameObject.GetComponent<UISprite> ().spriteName = "UI_puzzle";
			event_result.transform.FindChild ("image_0").gameObject.transform.FindChild ("image").gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
			break;
		}
		event_result.transform.FindChild ("background_1").gameObject.transform.FindChild ("name").gameObject.GetComponent<UISysFontLabel>().Text = text;
		event_result.SetActiveRecursively(true);
		event_result.GetComponent<PlayMakerFSM>().Fsm.Event(resultEvent);

		// For type 2 the flag set here makes StoryEnd open tutorial 2 if it has not been seen.
		if (eventType == 2) {
			if(msystem.CheckTutoData(2) == false){
				ShowTutorial = true;
			}
		}
	}

	void ResultCompBtn () {
		event_result.SetActiveRecursively(false);
		ResultCurrentNo++;
		ShowResultCurrent (ResultCurrentNo);
	}

	public void ShowIllustPanel (){
		// Spawned before StoryEnd destroys this object, so the illust view outlives the story.
		GameObject IllustList = Instantiate(illustObj,new Vector3(800,0,-450),Quaternion.identity)as GameObject;
		IllustList.GetComponent<illustscene>().IllustViewStart();
		StoryEnd();
	}

	public void MoveHouse () {
		StoryEnd ();
	}

	void StoryEnd(){
		_sound.SoundStop();
		_sound.MainBGM(0);
		// Only a purchased story calls ViewHouseStart on the house view.
		if(Memory.Instance.revieweven == "false"){
			GameObject.Find ("house(Clone)").gameObject.transform.FindChild ("house1").GetComponent<house_view> ().ViewHouseStart ();
		}

		// Both branches unload the bundle with true, which also destroys objects loaded from it,
		// including those stored on Memory.Instance, and then destroy this scene.
		if (ShowTutorial) {
			ShowTutoWin(2001);
		} else {
			get_AssetBundle.Unload(true);
			Destroy (this.gameObject);
		}

	}

	public void ShowTutoWin(int loadTutoID){
		// Replaces the prefab reference in tutoWin with the spawned instance, which is set up and
		// started before this object is destroyed.
		tutoWin = Instantiate(tutoWin,new Vector3(1120,480,-420),Quaternion.identity)as GameObject;
		tutorial_main tutoMain = tutoWin.GetComponent<tutorial_main> ();
		tutoMain.tutoID = 2001;
		tutoMain.tutoType = 2;
		tutoMain.ShowTutorial ();

		get_AssetBundle.Unload(true);
		Destroy (this.gameObject);
	}
}
