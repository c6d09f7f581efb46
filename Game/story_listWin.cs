/*
 * Builds the event list for one of three categories. ShowList loads rows with show equal to 1 from
 * event1, event2 or event3, then walks the slot children by index. It hides each slot and
 * reactivates only those whose row passes the category's test. Each opened slot gets its labels, a
 * cost icon and value, and the category and row id on its eventBtn. If no slot opens, the info
 * object is shown; the grid is then repositioned and the scroll panel moved. ChangeCate1 to
 * ChangeCate3 set now_cate and rebuild the list.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class story_listWin : MonoBehaviour {
	public GameObject info;
	public GameObject Slotlist;
	public GameObject title;
	/// <summary>
	/// The loop reads StoryDB[arrC] for each arrC below Count, so row keys must run from 0 without
	/// gaps.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> StoryDB;
	/// <summary>
	/// Only 1, 2 and 3 select a table in ShowList. Any other value leaves StoryDB empty, keeps
	/// every slot hidden and shows info.
	/// </summary>
	private int now_cate = 1; //현재 카테고리
	
	/// <summary>
	/// Plays the cancel sound and sends back to HeartGagePanel's FSM, then destroys the whole
	/// window.
	/// </summary>
	private void CloseWin()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GameObject.Find("HeartGagePanel").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("back");
		Destroy(gameObject);
	}
	
	//이벤트 목록
	public void ShowList()
	{
		// The empty-list notice is hidden first and shown again at the end only if no slot opened.
		info.SetActiveRecursively(false);
		// The title shows the category number, for example STORY #2 for category 2.
		title.GetComponent<UILabel>().text = string.Format("STORY #{0}",now_cate.ToString());
		StoryDB = new Dictionary<int, Dictionary<string, string>>();
		switch(now_cate)
		{
		case 1:
		StoryDB = OwlDataAssetManager.Instance.FindData("event1","show","1");
		break;
		case 2:
		StoryDB = OwlDataAssetManager.Instance.FindData("event2","show","1");
		break;
		case 3:
		StoryDB = OwlDataAssetManager.Instance.FindData("event3","show","1");
		break;
		}
		// count is the number of rows. realcount counts only slots actually opened, which is fewer
		// whenever a row fails its test.
		int count = StoryDB.Count;
		int realcount = 0;
		
		
		// Slot arrC shows row arrC. Rows beyond the slot count are never shown, and a failing row
		// leaves its slot inactive.
		for(int arrC=0;arrC<Slotlist.transform.childCount;arrC++)
		{
			// Each slot is deactivated first, so slots left over from a previous category or a
			// failed test stay hidden.
			Slotlist.transform.GetChild(arrC).gameObject.SetActiveRecursively(false);
			
			if(arrC<count)
			{ 
			int arrC2 = arrC;
			int arrC3 = arrC;
			int arrC4 = arrC;
			switch(now_cate)
			{
			case 1:
			// Category 1 opens a row when CheckEvent(1, id) is false and LoadBookData for its
			// eve_mtype and eve_mid is above 0.
			if(!msystem.CheckEvent(1,StoryDB[arrC2]["id"].ToInt()) && msystem.LoadBookData(StoryDB[arrC2]["eve_mtype"].ToInt(),StoryDB[arrC2]["eve_mid"].ToInt())>0)
			{
				Slotlist.transform.GetChild(arrC).gameObject.SetActiveRecursively(true);
				// The literal two-character /n in the eventlist title is turned into a real line
				// break.
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("group").gameObject.GetComponent<UISysFontLabel>().Text = StoryDB[arrC2]["eve_title"];
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("title").gameObject.GetComponent<UISysFontLabel>().Text = OwlDataAssetManager.Instance.GetDataById("eventlist", "title", StoryDB[arrC2]["group_id"]).Replace("/n", System.Environment.NewLine);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("use_icon").gameObject.GetComponent<UISprite>().spriteName = UseIconSprite(StoryDB[arrC2]["use_type"]);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("use_value").gameObject.GetComponent<UILabel>().text = StoryDB[arrC2]["use_value"];
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("reward_value").gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(341);
				// eType and eID give the slot's eventBtn the category and row id it stands for.
				Slotlist.transform.GetChild(arrC).gameObject.GetComponent<eventBtn>().eType = 1;
				Slotlist.transform.GetChild(arrC).gameObject.GetComponent<eventBtn>().eID = StoryDB[arrC2]["id"].ToInt();
				realcount++;
			}
			break;
			case 2:
			// The string null marks an empty prerequisite column, and CheckEvent1 skips it.
			string[] events = {StoryDB[arrC3]["eve_e1_id1"],StoryDB[arrC3]["eve_e1_id2"],StoryDB[arrC3]["eve_e1_id3"]};
		    // Category 2 also needs every listed category-1 event to pass CheckEvent and every
		    // mandrake of the group to pass the book check.
		    if(!msystem.CheckEvent(2,StoryDB[arrC3]["id"].ToInt()) && CheckEvent1(events) && CheckHaveAllMandrake(StoryDB[arrC3]["group_id"]))
			{ 
				Slotlist.transform.GetChild(arrC).gameObject.SetActiveRecursively(true);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("group").gameObject.GetComponent<UISysFontLabel>().Text = StoryDB[arrC3]["eve_title"];
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("title").gameObject.GetComponent<UISysFontLabel>().Text = OwlDataAssetManager.Instance.GetDataById("eventlist", "title", StoryDB[arrC3]["group_id"]).Replace("/n", System.Environment.NewLine);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("use_icon").gameObject.GetComponent<UISprite>().spriteName = UseIconSprite(StoryDB[arrC3]["use_type"]);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("use_value").gameObject.GetComponent<UILabel>().text = StoryDB[arrC3]["use_value"];
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("reward_value").gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(342);
				Slotlist.transform.GetChild(arrC).gameObject.GetComponent<eventBtn>().eType = 2;
				Slotlist.transform.GetChild(arrC).gameObject.GetComponent<eventBtn>().eID = StoryDB[arrC3]["id"].ToInt();
				realcount++;
			}
			break;
			case 3:
			// Category 3 needs CheckEvent(2) to be true for the row's group_id, used as a
			// category-2 event id, plus the same book check as category 1.
			if(!msystem.CheckEvent(3,StoryDB[arrC4]["id"].ToInt()) && msystem.CheckEvent(2,StoryDB[arrC4]["group_id"].ToInt()) && msystem.LoadBookData(StoryDB[arrC4]["eve_mtype"].ToInt(),StoryDB[arrC4]["eve_mid"].ToInt())>0)
			{ 
				Slotlist.transform.GetChild(arrC).gameObject.SetActiveRecursively(true);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("group").gameObject.GetComponent<UISysFontLabel>().Text = StoryDB[arrC4]["eve_title"];
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("title").gameObject.GetComponent<UISysFontLabel>().Text = OwlDataAssetManager.Instance.GetDataById("eventlist", "title", StoryDB[arrC4]["group_id"]).Replace("/n", System.Environment.NewLine);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("use_icon").gameObject.GetComponent<UISprite>().spriteName = UseIconSprite(StoryDB[arrC4]["use_type"]);
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("use_value").gameObject.GetComponent<UILabel>().text = StoryDB[arrC4]["use_value"];
				Slotlist.transform.GetChild(arrC).gameObject.transform.FindChild("reward_value").gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(138);
				Slotlist.transform.GetChild(arrC).gameObject.GetComponent<eventBtn>().eType = 3;
				Slotlist.transform.GetChild(arrC).gameObject.GetComponent<eventBtn>().eID = StoryDB[arrC4]["id"].ToInt();
				realcount++;
			}
			break;
			}
			}
		}
		
		//열린 카테고리가 없으면
		if(realcount==0)
		{
			// With no opened slot, the info object is shown in place of the list.
			info.SetActiveRecursively(true);
		}
		
		Slotlist.GetComponent<UIGrid>().Reposition();
		// The parent SpringPanel gets target y = -70 and is enabled so it moves the panel toward
		// that point.
		Slotlist.transform.parent.gameObject.GetComponent<SpringPanel>().target.y = -70;
		Slotlist.transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
		// HideConnectionSever on main's ingame is called once the list is built.
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
	}

	//Use Icon Sprite 
	private string UseIconSprite(string type)
	{
		// Maps use_type 1 to UI_coin_so, 2 to UI_eru_so and 8 to UI_heart_so. Any other value
		// returns an empty string.
		string returnSprite = string.Empty;
		//교환상품 타입
        switch (type)
        {
            case "1":
               returnSprite = "UI_coin_so";
                break;
            case "2":
              returnSprite = "UI_eru_so";
                break;
            case "8":
               returnSprite = "UI_heart_so";
                break;
        }
		return returnSprite;
	}
	
	//Event1 체크
	private bool CheckEvent1(string[] events)
	{
		// Starts true, so an array of only null passes. Each other id must pass CheckEvent(1, id):
		// for {"5","null","7"}, the result is true only if events 5 and 7 both pass. A non-numeric
		// id throws FormatException.
		bool check = true;
		foreach (string evt in events)
        {
         	if(evt!="null")
			{
				check = check && msystem.CheckEvent(1,System.Convert.ToInt32(evt));
			}
        }
        return check;
	}
	
	//Event2 체크(만드라고리)
	private bool CheckHaveAllMandrake(string mGroupId)
	{
		Debug.Log(mGroupId);
		string[] MndIds = new string[3];
		// Only the row keyed 0 is read, so FindData must return one for this group or the lookup
		// throws.
		Dictionary<int, Dictionary<string, string>> MGrpDB = OwlDataAssetManager.Instance.FindData("mandrakeGroup","id",mGroupId);
		MndIds[0] = MGrpDB[0]["mandrake1"];
		MndIds[1] = MGrpDB[0]["mandrake2"];	
		MndIds[2] = MGrpDB[0]["mandrake3"];	
		
		// Each of the three entries counts if it is null, or if its id mapped through mdataKey
		// gives LoadBookData(0, ...) above 0. For {"12","null","30"}, all three count only if 12
		// and 30 both pass.
		int checkMndIds = 0; 
			foreach (string mndId in MndIds)
        {
         	if(mndId!="null")
			{
				if(msystem.LoadBookData(0,Memory.Instance.mdataKey[mndId])>0)
				{
					checkMndIds++;
				}
			}
			else
			{
				checkMndIds++;
			}
        }
		if(checkMndIds==3)
		return true;
		
		return false;
	}
	
	//카테고리 변경
	
	//스토리 이벤트
	private void ChangeCate1()
	{
		// Each ChangeCate sets now_cate before calling ShowList, which reads it for both the title
		// and the table.
		now_cate = 1;
		ShowList();
	}
	
	//스쿼드, 무기, 엔딩 이벤트
	private void ChangeCate2()
	{
		now_cate = 2;
		ShowList();
	}
	
	//스토리 뷰어 이벤트
	private void ChangeCate3()
	{
		now_cate = 3;
		ShowList();
	}
}
