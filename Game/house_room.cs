/*
 * Fills the two rooms of one house floor. ProcessRoom reads the house row whose id is roomID, and
 * for room1 and room2 follows the group id to a mandrakeGroup row and to two illustInfo rows. Each
 * room's house_roomimage gets show and owned flags, its group id and a background name, and its
 * three mandrake children are set up before ShowRoomImage runs. roomID must be set before
 * ProcessRoom is called, as house_view does. A room gets a background only if at least one of its
 * group's characters has been found; otherwise its image is "null" and the room is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class house_room : MonoBehaviour
{
	/// <summary>
	/// Matched against the "id" column of the house data.
	/// </summary>
	public string	roomID;
	/// <summary>
	/// Index 0 serves room1 and index 1 serves room2; each button receives its room's group id.
	/// </summary>
	public GameObject[]	GroupViewBtn = new GameObject[2];
	
	Dictionary<int, Dictionary<string, string>> loadHouse = new Dictionary<int, Dictionary<string, string>>();
	Dictionary<int, Dictionary<string, string>>	loadroom1 = new Dictionary<int, Dictionary<string, string>>();
	Dictionary<int, Dictionary<string, string>>	loadroom2 = new Dictionary<int, Dictionary<string, string>>();
	/// <summary>
	/// Shared by both rooms, so room2 overwrites the rows loaded for room1.
	/// </summary>
	Dictionary<string, string>	LoadIllustData1 = new Dictionary<string, string>();
	Dictionary<string, string>	LoadIllustData2 = new Dictionary<string, string>();
	
	public void	ProcessRoom()
	{
		// Only row 0 of the result is read.
		loadHouse = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("house", "id", roomID);
		
		GameObject	room1 = transform.FindChild("room1").gameObject;
		GameObject	room2 = transform.FindChild("room2").gameObject;
		
		house_roomimage	room1_script = room1.GetComponent<house_roomimage>();
		house_roomimage	room2_script = room2.GetComponent<house_roomimage>();

		bool	chk_chara = false;

		// 그룹 1에 대한 정보
		if (loadHouse[0]["room1_gid"] != "0")
		{
			// A group id of "0" marks an empty room. This block is then skipped, chk_chara stays
			// false and the room ends up hidden.
			GroupViewBtn[0].GetComponent<groupviewbtn>().Groupid = loadHouse[0]["room1_gid"];			
			
			loadroom1 = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("mandrakeGroup", "id", loadHouse[0]["room1_gid"]);
			
			// Both illustration rows are looked up by the ids stored in the group row.
			LoadIllustData1 = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("illustInfo" , loadroom1[0]["illust_info1"]);
			LoadIllustData2 = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("illustInfo" , loadroom1[0]["illust_info2"]);
			
			if (LoadIllustData1["show"] == "0")
			{
				room1_script.illust1_show = false;
			}
			else
			{
				room1_script.illust1_show = true;
				
				// illust1 is only ever set to true here; when the illustration is not owned, the
				// component keeps its current value.
				if (msystem.LoadIllustDataByID(OwlCodeExtensions.OwlStringExtensions.ToInt(LoadIllustData1["id"])))
				{
					room1_script.illust1 = true;
				}
			}
				
			if (LoadIllustData2["show"] == "0")
			{
				room1_script.illust2_show = false;
			}
			else
			{
				room1_script.illust2_show = true;
				
				if (msystem.LoadIllustDataByID(OwlCodeExtensions.OwlStringExtensions.ToInt(LoadIllustData2["id"])))
				{
					room1_script.illust2 = true;
				}
			}
			
			// Each child m1 to m3 gets its name, even "null", and ShowHouseMandrake hides null or
			// unfound slots itself.
			for (int i = 1 ; i <= 3 ; i++)
			{
				string	mChar = loadroom1[0]["mandrake" + i.ToString()];
				
				room1.transform.FindChild("m" + i.ToString()).gameObject.GetComponent<housemandrakechr>().spriteName = mChar;
				room1.transform.FindChild("m" + i.ToString()).gameObject.GetComponent<housemandrakechr>().ShowHouseMandrake();
				
				// 표시를 위해 캐릭터를 가져오는데 미발견 캐릭에게는 null을 넣어줌
				// null이 아니면 chk_chara = true; chara가 1개 이상 있으면 배경화면 로드하도록 처리함
				if (mChar != "null")
				{
					int m_dataTableKey = Memory.Instance.mdataKey[mChar];
					if (msystem.LoadBookData(0, m_dataTableKey) > 0)
					{
						chk_chara = true;
					}
				}
			}
		}
		
		// 어떤 캐릭터라도 발견했고 배경 이미지 있으면 배경 이미지를 집어 넣어줌
		if (chk_chara == true )
		{
			// A found character with no background name still leads to "null", which hides the
			// room.
			if (loadHouse[0]["room1_bg"] != "null")
			{
				room1_script.roomImage= loadHouse[0]["room1_bg"];
			}
			else
			{
				room1_script.roomImage= "null";
			}
		}
		else
		{
			room1_script.roomImage= "null";
		}
		
		// groupID is passed even when it is "0". ShowRoomImage converts it to a number only when
		// roomImage is not "null", so an empty room never reaches that conversion.
		room1_script.groupID = loadHouse[0]["room1_gid"];
		room1_script.ShowRoomImage();
		
		
		// Room2 repeats the same steps with its own columns, button index 1 and its own flag.
		bool	chk2_chara = false;

		// 그룹 2에 대한 정보
		if (loadHouse[0]["room2_gid"] != "0")
		{
			GroupViewBtn[1].GetComponent<groupviewbtn>().Groupid = loadHouse[0]["room2_gid"];			
			
			loadroom2 = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("mandrakeGroup", "id", loadHouse[0]["room2_gid"]);
	
			LoadIllustData1 = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("illustInfo" , loadroom2[0]["illust_info1"]);
			LoadIllustData2 = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("illustInfo" , loadroom2[0]["illust_info2"]);
			
			if (LoadIllustData1["show"] == "0")
			{
				room2_script.illust1_show = false;
			}
			else
			{
				room2_script.illust1_show = true;
				
				if (msystem.LoadIllustDataByID(OwlCodeExtensions.OwlStringExtensions.ToInt(LoadIllustData1["id"])))
				{
					room2_script.illust1 = true;
				}
			}
				
			if (LoadIllustData2["show"] == "0")
			{
				room2_script.illust2_show = false;
			}
			else
			{
				room2_script.illust2_show = true;
				
				if (msystem.LoadIllustDataByID(OwlCodeExtensions.OwlStringExtensions.ToInt(LoadIllustData2["id"])))
				{
					room2_script.illust2 = true;
				}
			}
			
			for (int i = 1 ; i <= 3 ; i++)
			{
				string	mChar = loadroom2[0]["mandrake" + i.ToString()];
				
				room2.transform.FindChild("m" + i.ToString()).gameObject.GetComponent<housemandrakechr>().spriteName = mChar;
				room2.transform.FindChild("m" + i.ToString()).gameObject.GetComponent<housemandrakechr>().ShowHouseMandrake();
				
				if (mChar != "null")
				{
					int m_dataTableKey = Memory.Instance.mdataKey[mChar];
					if (msystem.LoadBookData(0, m_dataTableKey) > 0)
					{
						chk2_chara = true;
					}
				}
			}
		}
		
		if (chk2_chara == true )
		{
			if (loadHouse[0]["room2_bg"] != "null")
			{
				room2_script.roomImage= loadHouse[0]["room2_bg"];
			}
			else
			{
				room2_script.roomImage= "null";
			}
		}
		else
		{
			room2_script.roomImage= "null";
		}
		
		room2_script.groupID = loadHouse[0]["room2_gid"];
		room2_script.ShowRoomImage();
	}
	
}
