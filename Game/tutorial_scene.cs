/*
 * Runs the scripted tutorial scene. Start removes the ad banner, sets the next scene to main,
 * finds the main object and opens the tutorial window at step 1. ShowTutoMarker and
 * ShowTutoProcess are public and take a step number. The first spawns a marker at a position
 * chosen for that step, along with alerts, effects and label text. The second reacts when a step's
 * action is done. Labels get fixed strings, and step 6's SaveBookData call is the only data saved
 * here.
 */
using UnityEngine;


public class tutorial_scene : MonoBehaviour
{
	public GameObject tutorial_Win;
	public GameObject tutorial_Marker;
	public GameObject tutoAlert;
	public GameObject tutoAlert2;
	public GameObject tutoAlert3;
	public GameObject flowerInfo;
	public GameObject waterCountText;
	public GameObject flowerCompleteFx;
	public GameObject TargetFlower;
	public GameObject LoadScreen;
	public GameObject Fx_Get_Coin;
	public GameObject Fx_Get_Mandrake;
	public GameObject Fx_Get_Dirst;
	public GameObject UI_Coin;
	public GameObject UI_Eru;
	public GameObject UI_BuyPotWin;
	public GameObject UI_MCount;
	public GameObject Fx_BuyPot;
	public GameObject Pot2Potmal;
	public GameObject Pot2Hwaboon;
	public GameObject Alert;
	 
	/// <summary>
	/// Set once in Start. Step 5 of ShowTutoProcess sends it next, so Start must run before that
	/// step.
	/// </summary>
	GameObject main;
	 
	GameObject tutoWin;			//튜토얼 창 프리팹-인스턴스 객체
	/// <summary>
	/// Each ShowTutoMarker call overwrites this reference with the new marker.
	/// </summary>
	GameObject tutoMarker;		//마커 프리팹-인스턴스 객체
	GameObject tutoAlertObj;	//마커 옆 알림 표시 프리팹-인스턴스 객체
	 
	UISysFontLabel _tutoAlert;	//태그로 가져온 튜토 알림 컴포넌트
	 
	void Start ()
	{
		AdMobAndroid.destroyBanner ();
		Memory.Instance.toScene = "main";
		main = GameObject.Find ("main").gameObject;

		int loadTutoID = 1;	//시작할 튜토 번호
		ShowTutoWin (loadTutoID);

	}
		
	/// <summary>
	/// The window gets its step number and tutoType 0 before ShowTutorial is called, so it starts
	/// from those values.
	/// </summary>
	public void ShowTutoWin (int loadTutoID)
	{
		//튜토 창 불러오기
		tutoWin = Instantiate (tutorial_Win, new Vector3 (320f, 480f, -250f), Quaternion.identity)as GameObject;

		//튜토 창에 시작할 튜토번호 전달
		tutorial_main _tutomain = tutoWin.GetComponent<tutorial_main> ();
		_tutomain.tutoID = loadTutoID;
		_tutomain.tutoType = 0;
		_tutomain.ShowTutorial ();
	}
	
	public void ShowTutoMarker (int tid)
	{
		//튜토 마크 보여주기
		Debug.Log ("ShowMarker " + tid);

		// Any tid without a case, and case 7, leaves loadPos as the zero vector, so the marker
		// then spawns at the origin.
		Vector3 loadPos = new Vector3 ();
		loadPos = new Vector3 ();

		Vector3 coinPos = new Vector3 ();
		coinPos = new Vector3 ();

		Vector3 eruPos = new Vector3 ();
		eruPos = new Vector3 ();

		// Steps 1, 3 and 5 only place the marker. Steps 2, 4 and 6 also spawn an alert and set
		// label text. Step 7 ends the tutorial.
		switch (tid) {
		case 1:
			//튜토-1 : 만드레이크 베기
			loadPos = new Vector3 (120f, 532f, -260f);
				break;
		case 2:
				//튜토-2 : 만드레이크 전부 벤 후 물 설명
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().PotLevelUpSE ();
				tutoAlertObj = Instantiate (tutoAlert, new Vector3 (320f, 1100f, -270f), Quaternion.identity)as GameObject;
				// The alert prefab needs a child named msg with a UISysFontLabel; otherwise this
				// line throws.
				_tutoAlert = tutoAlertObj.transform.FindChild ("msg").gameObject.GetComponent<UISysFontLabel> ();
				_tutoAlert.Text = msystem.TextLoad (122);
				// Only the label text changes here; no water count is stored.
				waterCountText.GetComponent<UILabel> ().text = "1";
				loadPos = new Vector3 (320f, 320f, -260f);
				break;
		case 3:
				//튜토-3 : 물 뿌린 후 새로운 만드레이크 지급
				loadPos = new Vector3 (120f, 532f, -260f);
				break;
		case 4:
				//튜토-4 : 기존 화분 팔기
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().PotLevelUpSE ();
				tutoAlertObj = Instantiate (tutoAlert2, new Vector3 (320f, 1100f, -270f), Quaternion.identity)as GameObject;
				_tutoAlert = tutoAlertObj.transform.FindChild ("msg").gameObject.GetComponent<UISysFontLabel> ();
				_tutoAlert.Text = msystem.TextLoad (124);
				coinPos = UI_Coin.transform.position;
				// The effect sits 10 units further along -z than the coin label: a label at z 0
				// gives an effect at z -10.
				coinPos.z -= 10f;
				Instantiate (Fx_Get_Coin, coinPos, Quaternion.identity);
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().UseCoinSE ();
				// The coin display goes to 40 here, 50 in step 6 and 0 in step 5 of
				// ShowTutoProcess.
				UI_Coin.GetComponent<UILabel> ().text = "40";
				loadPos = new Vector3 (490f, 490f, -260f);
				break;
		case 5:
				//튜토-5 : 새 화분 구매 열기
				loadPos = new Vector3 (360f, 380f, -260f);
				break;
		case 6:
				msystem.SaveBookData (0, 1);	//도감에 첫 화분 화분포트 등록

				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().PotLevelUpSE ();
				tutoAlertObj = Instantiate (tutoAlert3, new Vector3 (320f, 480f, -300f), Quaternion.identity)as GameObject;
				// The name label is reached through background_1 and then name, and both children
				// must exist.
				tutoAlertObj.transform
			.FindChild ("background_1")
			.gameObject.transform.FindChild ("name")
			.gameObject.GetComponent<UISysFontLabel> ().Text = msystem.TextLoad (125);
				// The alert's state machine is started only after its text is set.
				tutoAlertObj.GetComponent<PlayMakerFSM> ().Fsm.Event ("start");

				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().UseCoinSE ();
				coinPos = UI_Coin.transform.position;
				coinPos.z -= 10f;
				Instantiate (Fx_Get_Coin, coinPos, Quaternion.identity);
				UI_Coin.GetComponent<UILabel> ().text = "50";

				eruPos = UI_Eru.transform.position;
				eruPos.z -= 10f;
				// The Eru display reuses the coin effect prefab, offset the same way.
				Instantiate (Fx_Get_Coin, eruPos, Quaternion.identity);
				UI_Eru.GetComponent<UILabel> ().text = "20";

				// x 1000 puts this marker far from the other steps' positions, which lie between
				// 120 and 490.
				loadPos = new Vector3 (1000f, 0f, 0f);
				break;
		case 7:
				// EndTutorial starts the scene load, and the code after the switch still spawns a
				// marker with tid 7 at the origin.
				EndTutorial ();
				break;
		}

		tutoMarker = Instantiate (tutorial_Marker, loadPos, Quaternion.identity)as GameObject;
		tutorial_marker _tutomarker = tutoMarker.GetComponent<tutorial_marker> ();
		// The marker carries its step number, so the step that placed it can be identified.
		_tutomarker.tutoID = tid;

	}
	
	/// <summary>
	/// Handles a completed step. Any tid outside 1 to 5 does nothing.
	/// </summary>
	public void ShowTutoProcess (int tid)
	{
		//튜토 관련시 마커의 진행상황에 따라 행동
		Debug.Log ("Tutorial Process " + tid);
		switch (tid) {
		case 1:
				//튜토-1 : 마커 보여주기
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().FlowerGlowSE ();
				// Shows flowerInfo and all its children; step 2 hides them again.
				flowerInfo.SetActiveRecursively (true);
				break;
		case 2:
				//튜토-2 : 꽃을 베었으면 꽃 베기 종료
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().FlowerCompleteSE ();
				Instantiate (flowerCompleteFx, new Vector3 (172f, 589f, 0f), Quaternion.identity);
				flowerInfo.SetActiveRecursively (false);
				// TargetFlower's state machine receives complete here and next in step 3.
				TargetFlower.GetComponent<PlayMakerFSM> ().Fsm.Event ("complete");
				break;
		case 3:
				//튜토-3 : 물 뿌리기 완료해서 만드레이크 지급 및 다음 만드레이크 가져오기
				if (OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById ("mandrakeList", "voice_on", "1") == "1") {
						GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().GetMandrakeSE (0);
				}

				Vector3 pos = TargetFlower.transform.position;
				// The dust effect is placed 40 units along -z from the flower.
				pos.z -= 40f;
				Instantiate (Fx_Get_Dirst, pos, Quaternion.identity);


				GameObject obj = Instantiate (Fx_Get_Mandrake, TargetFlower.transform.position, Quaternion.identity)as GameObject;
				tk2dBaseSprite _tk2d = obj.GetComponent<tk2dBaseSprite> ();
				// The spawned effect is switched to the sprite named mandrake_Fx.
				_tk2d.spriteId = _tk2d.GetSpriteIdByName ("mandrake_Fx");
				TargetFlower.GetComponent<PlayMakerFSM> ().Fsm.Event ("next");
				UI_MCount.GetComponent<UILabel> ().text = "1";
				break;
		case 4:
				//튜토-4 : 새 화분 구매 시작
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().SysTouchSE ();
				UI_BuyPotWin.SetActiveRecursively (true);	//구매 창 보여주기
				UI_BuyPotWin.GetComponent<PlayMakerFSM> ().Fsm.Event ("next");	//구매 창 행동
				break;
		case 5:
				//튜토-5 : 새 화분 구매 종료
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().BuyItemSE ();
				UI_BuyPotWin.SetActiveRecursively (false);	//구매 창 숨기기
				Pot2Potmal.SetActiveRecursively (false);	//기존 화분 숨기기
				Pot2Hwaboon.SetActiveRecursively (true);	//새 화분 보여주기
				GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().UseCoinSE ();
				Instantiate (Fx_BuyPot, new Vector3 (490f, 420f, 0f), Quaternion.identity);
				// After the purchase the coin label reads 0; it showed 50 after step 6 of
				// ShowTutoMarker.
				UI_Coin.GetComponent<UILabel> ().text = "0";
				// Uses the main object found in Start.
				main.GetComponent<PlayMakerFSM> ().Fsm.Event ("next");	//구매 창 행동
				break;
		}
	}
	
	/// <summary>
	/// Called from step 7 of ShowTutoMarker and open to other callers. It hides Alert, shows the
	/// load screen and loads main asynchronously.
	/// </summary>
	public void EndTutorial ()
	{
		//튜토리얼 종료 후 게임 해금

		GameObject.Find ("soundControl").gameObject.GetComponent<soundControl> ().SysTouchSE ();
		Alert.SetActiveRecursively (false);
		// Sets toScene again, matching the level loaded below.
		Memory.Instance.toScene = "main";
		Instantiate (LoadScreen, new Vector3 (320f, 480f, -250f), Quaternion.identity);
		Application.LoadLevelAsync ("main");
	}
}
