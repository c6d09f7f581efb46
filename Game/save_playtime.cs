/*
 * Takes the seconds elapsed since a stored mark, passes them to SaveTutoData for counter 105 and
 * moves the mark to now. It then pushes counters 101, 102, 103 and 105 to the server and ignores
 * the reply. The mark is whole seconds of Time.time kept in an ES2 entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class save_playtime : MonoBehaviour {
	
	void SaveTime () {
		
		int achievedb1 = ES2.Load<int>(Memory.Instance.SavePath + "3e2ifD4Ie", msystem.ES2SaveSetting("3e2ifD4Ie"));

		// Seconds elapsed since the mark: with Time.time at 300 and a stored 180, calTime is 120.
		int calTime = Mathf.FloorToInt(Time.time) - achievedb1;
		
		ES2.Save(Mathf.FloorToInt(Time.time), Memory.Instance.SavePath + "3e2ifD4Ie", msystem.ES2SaveSetting("3e2ifD4Ie"));

		msystem.SaveTutoData(105, calTime);
		
		SaveAchieveList();
	}
	
	/// <summary>
	/// Builds the same four-slot payload as the list sync in achieve_main.
	/// </summary>
	void SaveAchieveList() {
		string url = Memory.Instance.serverUrl + "ajax_IncTutorialValues.aspx";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("user_key", Memory.Instance.userkey);
		param.Add("uuid", Memory.Instance.uuid);

		UpdateDataSlotList tutorial_list = default(UpdateDataSlotList);
		tutorial_list.list = new List<UpdateDataSlotList.UpdateSlot>();
		
		for(int i = 101 ; i < 106 ; i++){
			if(i==104) continue;
			tutorial_list.Add(new UpdateDataSlotList.UpdateSlot{
					id = i,
					key = Memory.Instance.LoadTutoData.GetTableKey(i),
					next_value = Memory.Instance.LoadTutoData.Get(i),
			});
		}
		param.Add("tutorial_list", tutorial_list.ToString());
		GetComponent<HttpRequester_ForStructure>().Request_None_Data(url, param, SaveResultAchieve);
	}
	
	
	
	void SaveResultAchieve(int result, string msg){
		
	}
}
