/*
 * Drives one flower slot on a pot through a timed grow-and-harvest cycle. LoadFlower reads the
 * slot's stored record (pot key, end time, mandrake ID, rare type, flower type, grow seconds), and
 * Update then recomputes the remaining time each frame, updating the timer label and growth sprite
 * until the end time passes. At that point an owned flower registers itself with the grandparent
 * pot and marks itself complete, so a touch harvests instead of opening the info window.
 * Harvesting posts to the server; on success the next mandrake's record is saved, rewards and the
 * collection book are updated, effects play and LoadFlower reloads the new cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

public class flower : MonoBehaviour {
	
	/// <summary>
	/// Growth stage set by Update once the end time has passed; while time remains,
	/// ShowFlowerInfo's stages reach at most 3.
	/// </summary>
	int maxGlowLevel = 4;
	/// <summary>
	/// Set to 1 by flowerBuy when the slot is owned and 0 otherwise; only owned flowers register
	/// with the pot on completion or respond to GetMandrakeAll.
	/// </summary>
	public int HaveID;
	public int flowerID;

	/// <summary>
	/// Full grow duration in seconds from the stored record; ShowFlowerInfo divides the remaining
	/// seconds by it to pick a stage.
	/// </summary>
	int growTime;
	/// <summary>
	/// Becomes true when the end time has passed; it stops Update's timer work and makes
	/// TouchFlower harvest. LoadFlower resets it for the next cycle.
	/// </summary>
	public bool showCompFx;
	
	System.TimeSpan rTime;
	/// <summary>
	/// dTime is the stored end time and rTime the time left until it, negative once it has passed.
	/// </summary>
	System.DateTime dTime;
	
	int nowGrowLevel = 0;
	
	int[] getmandinfo = new int[5];
	int nowMandrakeID;
	int rareType;
	int getcoinvalue;
	int flowerType;
	string mandrakeSpriteName;

	tk2dBaseSprite _sprite;
	tk2dButton _tkbutton;
	
	
	
	GameObject getmandrakeimg;
	GameObject noTouch;
	GameObject waitFX;

	System.DateTime tempTime;
	
	Vector3[] FxGenPos = new Vector3[4];

	ingame _ingame;
	/// <summary>
	/// Ensures the pot call and final sprite happen only once per cycle; EndFlowerProcess clears it
	/// after a harvest.
	/// </summary>
	public bool SendPot;
	bool ShowTutorial;
	bool ShowTutorial_rare;
	/// <summary>
	/// Blocks TouchFlower while a harvest is in flight; set by GetMandrake, cleared by LoadFlower
	/// and ViewFlowerInfo.
	/// </summary>
	bool NoTouch;
	
	GameObject iconPanel;
	GameObject iconPanelText;
	tk2dBaseSprite _iconPanel;
	tk2dTextMesh _iconPanelText;
	flower_seed _fseed;
	
	/// <summary>
	/// Caches of the last sprite name and timer text, so the per-frame calls only touch the sprite
	/// or text mesh when the value changes.
	/// </summary>
	string prevSpriteName;
	string pot_key;
	string timeshow;
	string prevTimeshow;
	GameObject mandFx;
	
	public tk2dSpriteCollectionData col;


	/// <summary>
	/// Rows of the mandrakeList table for the current mandrake ID; only row 0 is read, for rare
	/// chance, sprite names, attribute, number, category and voice flag.
	/// </summary>
	System.Collections.Generic.Dictionary< int , System.Collections.Generic.Dictionary<string,string> > MandrakeData = new System.Collections.Generic.Dictionary< int , System.Collections.Generic.Dictionary<string,string> >();

	/// <summary>
	/// Stored record fields by index: 0 pot key, 2 end time, 3 mandrake ID, 4 rare type, 5 flower
	/// type, 6 grow seconds.
	/// </summary>
	string[] loadFtime;

	/// <summary>
	/// Looks up scene and child objects before LoadFlower, which needs the icon panel and
	/// flower_seed references set here.
	/// </summary>
	void Start () {
		_ingame = GameObject.Find("main").gameObject.GetComponent<ingame>();
		
		iconPanel = transform.FindChild("time_bg").gameObject;
		iconPanelText = transform.FindChild("time_value").gameObject;
		
		_iconPanel = iconPanel.GetComponent<tk2dBaseSprite>();
		_iconPanelText = iconPanelText.GetComponent<tk2dTextMesh>();
		
		_sprite = GetComponent<tk2dBaseSprite>();
		_fseed = GetComponent<flower_seed>();
		
		// Effect spawn points are fixed from the position at Start, each shifted by -40 or -50 on
		// z; index 0 serves GrowFx, 1 SeedFx, 2 WaterFx.
		Vector3 vctempPos;
		vctempPos = transform.position;
		vctempPos.y += 85;
		vctempPos.z -= 50;
		FxGenPos[0] = vctempPos;

		vctempPos = transform.position;
		vctempPos.y += 35;
		vctempPos.z -= 50;
		FxGenPos[1] = vctempPos;

		vctempPos = transform.position;
		vctempPos.x += 44;
		vctempPos.y += 106;
		vctempPos.z -= 50;
		FxGenPos[2] = vctempPos;

		vctempPos = transform.position;
		vctempPos.z -= 40;
		FxGenPos[3] = vctempPos;

		mandFx = transform.FindChild("Fx_mandrake").gameObject;
		
		
		LoadFlower();
		
	}
	
	/// <summary>
	/// Resets the slot for a fresh cycle: removes the harvest wait effect, re-enables touches and
	/// clears the completion flag so Update resumes counting down. Also used to restore the slot
	/// after a failed harvest.
	/// </summary>
	public void LoadFlower()
	{
		Destroy(waitFX);
		HideNoTouch();
		showCompFx = false;
		
		loadFtime = msystem.LoadFlowerTime(flowerID.ToString());
		
		pot_key = loadFtime[0];
		_fseed.flower_id = flowerID;
		_fseed.pot_key = pot_key;
		// The end time is parsed from stored text, which SaveServerComplete writes with
		// DateTime.ToString.
		dTime = System.DateTime.Parse(loadFtime[2]);
		nowMandrakeID = System.Convert.ToInt32(loadFtime[3]);
		rareType = System.Convert.ToInt32(loadFtime[4]);
		flowerType = System.Convert.ToInt32(loadFtime[5]);
		growTime = System.Convert.ToInt32(loadFtime[6]);
		
		rTime = dTime - System.DateTime.Now;
		
		
		// Picks the hours or minutes timer background at load; ShowTimeIcon makes the same choice
		// each frame.
		if(rTime.TotalHours >= 1)
		{
			_iconPanel.spriteId = _iconPanel.GetSpriteIdByName("UI_btn_flower_h_korean");

		}
		else if(rTime.TotalHours < 1)
		{

			_iconPanel.spriteId = _iconPanel.GetSpriteIdByName("UI_btn_flower_s_korean");

		}
		
		MandrakeData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("mandrakeList","id",nowMandrakeID.ToString());
		
		ShowFlowerInfo();
	}

	
	void ShowFlowerInfo()
	{
		
		// Splits the grow duration into quarters of remaining time: with growTime 3600, 3000 s
		// left gives 3.33, floor 3, stage 0; 1000 s gives 1.11, floor 1, stage 2; 100 s gives
		// 0.11, floor 0, stage 3. More time left than growTime goes negative and is clamped to 0;
		// a passed end time yields 4 or more, clamped to 4.
		nowGrowLevel = (int)(3 - Mathf.Floor(Mathf.Floor((float)rTime.TotalSeconds) / Mathf.Floor(growTime) * 4));
		
		if (nowGrowLevel < 0)
		{
			nowGrowLevel = 0;
		}
		else if (nowGrowLevel > 4)
		{
			nowGrowLevel = 4;
		}
		
		ChangeSprite(string.Format("flower_{0}_{1}",flowerType,nowGrowLevel));
		
	}
	
	
	
	void ShowTimeIcon()
	{
		// Re-shows the timer that Update hid when the previous cycle completed.
		if (iconPanel.active == false)
		{
			iconPanel.SetActiveRecursively(true);
			iconPanelText.SetActiveRecursively(true);
			
		}
		
		if(rTime.TotalHours >= 1)
		{
			// '{0:#}' rounds to a whole number, so subtracting 0.5 shows roughly the completed
			// hours: 2.8 hours becomes 2.3 and shows 2. Sprite and text are rebuilt only when that
			// number changes, since this runs every frame.
			timeshow = string.Format("{0:#}",(rTime.TotalHours-0.5));
			
			if(prevTimeshow!= timeshow)
			{
				_iconPanel.spriteId = _iconPanel.GetSpriteIdByName("UI_btn_flower_h_korean");
				
				_iconPanelText.text = timeshow;
				_iconPanelText.Commit();
				prevTimeshow = timeshow;
			}
		}
		else
		{
			// Adding 0.5 rounds minutes upward: 12.3 minutes becomes 12.8 and shows 13, and any
			// time left under a minute shows 1.
			timeshow = string.Format("{0:#}",(rTime.TotalMinutes+0.5));
			
			if(prevTimeshow!= timeshow)
			{
				_iconPanel.spriteId = _iconPanel.GetSpriteIdByName("UI_btn_flower_s_korean");
				
				_iconPanelText.text = timeshow;
				_iconPanelText.Commit();
				prevTimeshow = timeshow;
			}
			
		}
		
		
		
	}

	void Update () {
	
		if(!showCompFx)
		{
			
			// Countdown uses the device's local clock and runs only while the cycle is incomplete.
			rTime = dTime - System.DateTime.Now;
			
			if (rTime.TotalSeconds <= 0) 
			{
				nowGrowLevel = maxGlowLevel;
				
				if(!SendPot)
				{
					// The pot is found two parents up and is passed the parent object's name; only
					// owned slots register.
					if(HaveID == 1)
					{
						transform.parent.gameObject.transform.parent.gameObject.GetComponent<pot>().SetFlowerID( transform.parent.gameObject.name , gameObject );
					}

					ChangeSprite(string.Format("flower_{0}_4",flowerType));

					SendPot = true;
				}
				
				// Hides the timer and sets showCompFx, so later frames skip all of this and a
				// touch harvests.
				iconPanel.SetActiveRecursively(false);
				iconPanelText.SetActiveRecursively(false);
				showCompFx = true;
				
				
			}else
			{
				ShowTimeIcon();
				ShowFlowerInfo();
			}
		}
		
		
	}
	
	void ChangeSprite(string spriteName)
	{
		if(prevSpriteName != spriteName)
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(spriteName);
			prevSpriteName = spriteName;
		}
		
	}
	
	/// <summary>
	/// Opens the info window at a fixed position, passes it this object through the PlayMaker
	/// variable and the timing fields it needs, then re-enables touches.
	/// </summary>
	void ViewFlowerInfo()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject windowPanel = Instantiate(_ingame.flowerInfoWin, new Vector3 (320,480,-250), Quaternion.identity) as GameObject;
		
		windowPanel.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("sel_mand").Value = gameObject;

		flowergrowcomplete _flowerInfo = windowPanel.GetComponent<flowergrowcomplete>();
		_flowerInfo.tTime = growTime;
		_flowerInfo.dTime = dTime;
		_flowerInfo.flowerid = flowerID;
		_flowerInfo.flowertype = flowerType;
		
		_flowerInfo.SelectTitle(flowerID.ToString());
		_flowerInfo.ShowInvenBtn();
		_flowerInfo.showWin = true;

		_flowerInfo.ShowStart ();
		
		HideNoTouch();
	}
	
	void TouchFlower()
	{
		// Ignored while a harvest request is pending; a completed flower harvests, a growing one
		// shows its info window.
		if (NoTouch == false)
		{
			if (showCompFx == true)
			{
				GetMandrake();
			}else
			{
				ViewFlowerInfo();
			}
		}
	}
	
	void GetMandrakeAll()
	{
		// Only owned slots harvest.
		if (HaveID == 1)
		{
			GetMandrake();
		}
	}
	
	/// <summary>
	/// Starts a harvest: blocks touches, spawns a wait effect that LoadFlower or SaveServerComplete
	/// destroys, calls the pot's DelFlowerID with the parent's name, then sends the request.
	/// </summary>
	public void GetMandrake()
	{
		ShowNoTouch();
		
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().FlowerGlowSE();
		
		Vector3 particlePosition = transform.position;
		particlePosition.y += 100;
		particlePosition.z -= 30;
		waitFX = Instantiate(_ingame.FlowerWaitFx,particlePosition,Quaternion.identity)as GameObject;
		
		transform.parent.gameObject.transform.parent.gameObject.GetComponent<pot>().DelFlowerID( transform.parent.gameObject.name );
		
		HarvestFlower();
		
		
	}
	
	public void HarvestFlower()
	{
		
		
		string strUrl = Memory.Instance.serverUrl + "ajax_Harvest_v3.aspx";
		
		Dictionary<string,string>keyValueField = new Dictionary<string, string>();
		keyValueField.Add( "uuid" , Memory.Instance.uuid );
		keyValueField.Add( "user_key" , Memory.Instance.userkey );
		keyValueField.Add( "pod_key" , loadFtime[0] );
		keyValueField.Add( "pod_id" , flowerID.ToString() );
		
		
		int GetRare = 0;
		
		// Rare type 2 means rarity is rolled here, only when LoadMasterCheck passes: Range(1,101)
		// yields 1 to 100, so a rare_chance of 30 gives rare on 30 of 100 values. Any other rare
		// type is used as stored.
		if(rareType == 2)
		{
			if(msystem.LoadMasterCheck(nowMandrakeID))
			{
				if(UnityEngine.Random.Range(1,101) <= MandrakeData[0]["rare_chance"].ToInt())
				{
					GetRare = 1;
				}else
				{
					GetRare = 0;
				}
			}else
			{
				GetRare = 0;
			}
		}else
		{
			GetRare = rareType;
		}
		
		// Selects the mandrakeList sprite column: 0 reads sprite_normal, 1 sprite_rare.
		string spriteNameString = string.Empty;
		
		if (GetRare == 0)
		{
			spriteNameString = "sprite_normal";
		}
		else if (GetRare == 1)
		{
			spriteNameString = "sprite_rare";
		}
		
		keyValueField.Add( "harvest_id" , nowMandrakeID.ToString() );
		// harvest_rare carries the stored rare type while mandrake_table_type carries the rolled
		// one; rareType is overwritten only after both are added, and coins, book saving and
		// effects then use the rolled value.
		keyValueField.Add( "harvest_rare" , rareType.ToString() );
		keyValueField.Add( "harvest_total_count" , "1" );
		keyValueField.Add( "mandrake_table_type" , GetRare.ToString() );
		keyValueField.Add( "mandrake_table_key" , msystem.LoadBookTableKey(GetRare,nowMandrakeID).ToString() );

		//풀에 있으면 레어 그대로 업데이트
		rareType = GetRare;
		
		mandrakeSpriteName = MandrakeData[0][spriteNameString];
		
		
		getcoinvalue = msystem.GetMandrakeCoin(nowMandrakeID,rareType);
		
		keyValueField.Add( "inc_money" , getcoinvalue.ToString() );
		
		
		
		//만드레이크 레벨이 만땅이면 0으로.
		if(msystem.LoadUserData()[8] >= Memory.Instance.heartGetMax)
		{
			// Sent as 0 once LoadUserData()[8] reaches heartGetMax; SaveServerComplete applies the
			// same test before adding it.
			keyValueField.Add( "inc_heart_exp" , "0" );
		}else
		{
			keyValueField.Add( "inc_heart_exp" , OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("mandrakeList","heart",nowMandrakeID.ToString()).ToString() );
		}
		
		keyValueField.Add( "max_heart_exp" , Memory.Instance.heartMax.ToString() );

		//보러온사람 포트에서 랜덤 생성, 다음 프로세스
		getmandinfo = msystem.SetRandomMandrake( transform.parent.gameObject.transform.parent.gameObject.GetComponent<pot>().potAttribute , transform.parent.gameObject.transform.parent.gameObject.GetComponent<pot>().potLevel );
		
		// The next mandrake is picked from the grandparent pot's attribute and level before the
		// request: index 0 is its ID, 1 its grow seconds, 2 rare type, 3 seed type.
		// SaveServerComplete stores the next_* values from the response.
		keyValueField.Add( "next_id" , getmandinfo[0].ToString() );
		keyValueField.Add( "next_endTime_scalar" , getmandinfo[1].ToString() );
		keyValueField.Add( "next_rare" , getmandinfo[2].ToString() );
		keyValueField.Add( "next_seed_type" , getmandinfo[3].ToString() );
		
        
        // SaveServerComplete handles a reply and Fail_HarvestFlower a failed request.
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured< HarvestResult_v2 >( strUrl, keyValueField , SaveServerComplete ,Fail_HarvestFlower );
		
    }

	void Fail_HarvestFlower(int result,string msg)
	{
		// Reloading restores the countdown state and touch input from the stored record.
		LoadFlower();
	}

	void SaveServerComplete( HarvestResult_v2 flowerData )
	{
		Destroy(waitFX);
		
		if( flowerData.is_success )
		{
			// The next cycle ends at now plus the returned seconds, e.g. 1800 ends half an hour
			// from now; it is saved before EndFlowerProcess so its LoadFlower call reads the new
			// record.
			System.DateTime tempEndtime = System.DateTime.Now.AddSeconds(flowerData.next_endTime_scalar);
			
			/// 받은 정보로 포트에 올리기
			msystem.SaveFlowerTime( pot_key , flowerData.pod_id.ToString() , tempEndtime.ToString() , flowerData.next_id , flowerData.next_rare , flowerData.next_seed_type , flowerData.next_endTime_scalar.ToString() );

			// Book data is saved before SaveBookResult reads it back, so a count of 1 there means
			// the first of its kind.
			msystem.SaveBookData(rareType , nowMandrakeID);

			//save getcoin
			_ingame.ChangeUserData(flowerData.inc_money, true , 1 , false);
			
			//하트레벨 만땅일때 막아야지.
			if( msystem.LoadUserData()[8] < Memory.Instance.heartGetMax )
			{
				_ingame.ChangeUserData(flowerData.inc_heart_exp, true , 7 , false);
			}

			SaveBookResult();
		}else
		{
			LoadFlower();
			
		}
		
		

	}

	void SaveBookResult()
	{
		ShowTutorial = false;
		ShowTutorial_rare = false;
		// A count minus 1 equal to 0 means it just became 1, the first collection of this mandrake
		// at this rarity. The popup's z of -400 - flowerID*30 keeps popups from several flowers at
		// different depths, e.g. flowerID 2 gives -460.
		if(msystem.LoadBookData(rareType,nowMandrakeID)-1 == 0)
		{
			//새로운 만드레이크!!!!!!!!!!!!!!!!
			GameObject windowPanel = Instantiate(_ingame.newMandrake, new Vector3 (320,480,-400-flowerID*30), Quaternion.identity) as GameObject;
			GameObject getmand = windowPanel.transform.FindChild("image").gameObject;
			getmand.GetComponent<tk2dSprite>().SwitchCollectionAndSprite( col , 0 );
			getmand.GetComponent<tk2dSprite>().spriteId = getmand.GetComponent<tk2dSprite>().GetSpriteIdByName(mandrakeSpriteName);
			
			GameObject mandname = windowPanel.transform.FindChild("background_0").gameObject.transform.FindChild("name").gameObject;
			// Text 86's placeholders /a, /o and /m are replaced with the attribute text, number
			// and category name.
			string attr = msystem.TextLoad(86).Replace("/a" , msystem.TextLoad( MandrakeData[0]["attribute"].ToInt() ));
			attr = attr.Replace("/o" , MandrakeData[0]["no"]);
			attr = attr.Replace("/m" , MandrakeData[0]["category_name"]);
			mandname.GetComponent<UISysFontLabel>().Text = attr;
			
			windowPanel.GetComponent<PlayMakerFSM>().Fsm.Event("start");
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
			
		}
		
		if(rareType == 0)
		{
			// For normal mandrakes, reaching LoadBookMax opens a second popup with text 87 and
			// flags the tutorial; with a maximum of 1 both popups open for the same harvest.
			if(msystem.LoadBookData(rareType,nowMandrakeID)== msystem.LoadBookMax(nowMandrakeID)) //해당이미지 다 들어옴!
			{
				

				GameObject windowPanel1 = Instantiate(_ingame.newMandrake, new Vector3 (320,480,-400-flowerID*30), Quaternion.identity) as GameObject;
				GameObject getmand1 = windowPanel1.transform.FindChild("image").gameObject;
				getmand1.GetComponent<tk2dSprite>().SwitchCollectionAndSprite( col , 0 );
				getmand1.GetComponent<tk2dSprite>().spriteId = getmand1.GetComponent<tk2dSprite>().GetSpriteIdByName(mandrakeSpriteName);
				
				GameObject mandname = windowPanel1.transform.FindChild("background_0").gameObject.transform.FindChild("name").gameObject;
				string attr = msystem.TextLoad(87).Replace("/a" , msystem.TextLoad( MandrakeData[0]["attribute"].ToInt() ));
				attr = attr.Replace("/o" , MandrakeData[0]["no"]);
				attr = attr.Replace("/m" , MandrakeData[0]["category_name"]);
				mandname.GetComponent<UISysFontLabel>().Text = attr;
				
				windowPanel1.GetComponent<PlayMakerFSM>().Fsm.Event("start");
				GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().LevelUpSE();
				
				ShowTutorial = true;

			}
		}
		
		if(rareType == 1)
		{
			// A first rare harvest flags the rare tutorial instead.
			if(msystem.LoadBookData(rareType,nowMandrakeID)-1 == 0)
			{
				ShowTutorial = true;
				ShowTutorial_rare = true;
			}
		}
		
		EndFlowerProcess();

	}

	void EndFlowerProcess()
	{	
		//### sound effect
		if(MandrakeData[0]["voice_on"] == "1")
		{
			// Played only when voice_on is "1", indexed by mandrake ID minus one, e.g. ID 5 plays
			// entry 4.
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().GetMandrakeSE( nowMandrakeID-1 );
		}
		
		
		tk2dSprite mandSprite = mandFx.GetComponent<tk2dSprite>();
		mandSprite.SwitchCollectionAndSprite(col , 0);
		mandSprite.spriteId = mandSprite.GetSpriteIdByName(mandrakeSpriteName);
		// The rare type as text, "0" or "1" after the roll, names the PlayMaker event for the
		// harvest effect.
		mandFx.GetComponent<PlayMakerFSM>().Fsm.Event(rareType.ToString()); 
		
		Instantiate(_ingame.potParticle,new Vector3(transform.position.x,transform.position.y+40,transform.position.z-100),Quaternion.identity);
		
		// Cleared so the next completion registers with the pot again.
		SendPot = false;
		
		GameObject.Find("bottom_UI").gameObject.GetComponent<mainmenu_bottomUI>().ShowCount();

		// Reloads from the record SaveServerComplete just stored, starting the next cycle's
		// countdown.
		LoadFlower();
		
		
		// Tutorials take precedence; the wild mandrake is only considered when no tutorial was
		// flagged and checkWildMandrake is false.
		if(ShowTutorial)
		{
			if(ShowTutorial_rare)
			{
				if(!msystem.CheckTutoData(4))
				{
					_ingame.ShowTutoWin(2003);
				}
			}else
			{
				if(!msystem.CheckTutoData(3))
				{
					_ingame.ShowTutoWin(2002);
				}
			}
		}else if(!Memory.Instance.checkWildMandrake)
		{
			if(Memory.Instance.nowWildMandrakeId > 0)
			{
				GameObject.Find("wildmain").gameObject.GetComponent<wild_main>().StartWildMandrake();
			}else
			{
				// These locals hide the fields of the same name, so the flower's own record and
				// remaining time are unaffected. The wild mandrake starts when cool time slot 3
				// has not ended and its field 3 is not "0".
				string[] loadFtime = msystem.LoadCoolTime(3);
				System.TimeSpan rTime = System.DateTime.Parse(loadFtime[2]) - System.DateTime.Now;
				
				
				if(rTime.TotalSeconds > 0 && loadFtime[3] != "0")
				{
					GameObject.Find("wildmain").gameObject.GetComponent<wild_main>().StartWildMandrake();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Each effect method plays a sound and spawns its prefab at the matching spawn point computed
	/// in Start.
	/// </summary>
	public void GrowFx()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().FlowerCompleteSE();
		
		Instantiate(_ingame.flowerGrowFx, FxGenPos[0],Quaternion.identity);
	}
	
	void SeedFx()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().FlowerCompleteSE();
		
		Instantiate(_ingame.flowerSeedFx, FxGenPos[1],Quaternion.identity);
	}
	
	void WaterFx()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SpecialFxSE();
		
		Instantiate(_ingame.flowerWaterFx, FxGenPos[2],Quaternion.identity);
	}
	
	
	
	/// <summary>
	/// NoTouch is the only state these change; TouchFlower reads it.
	/// </summary>
	void ShowNoTouch()
	{
		NoTouch = true;
	}
	
	void HideNoTouch()
	{
		NoTouch = false;
	}
	
	
}
