/*
 * Fills a grid of help rows for the current wild mandrake and opens the window through its state
 * machine. Children are matched by name: list_0 to list_2 show month bonus values when the bonus
 * is enabled, and list_3 shows a friend's help. Any child at or past the friend count plus three
 * is hidden. The separate text object is shown only when no row was filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class wild_helplist : MonoBehaviour {
	
	public GameObject about_bonus_panel;			// 表示パネルのプレハブ
	public GameObject helpList_Grid;
	public GameObject helpList_text;
	
	public void ShowHelpList()
	{
		// The first three grid slots are bonus rows, so friend n sits at child index n + 3. With
		// two friends, children 0 to 4 are considered and the rest are hidden.
		int show_num = Memory.Instance.recv_FriendList.Count + 3; // because 3 is bonus media
		int show_cnt = 0;
		
		for(int i=0; i<helpList_Grid.transform.GetChildCount(); i++){
			GameObject applist = helpList_Grid.transform.GetChild(i).gameObject;
			
			
			// Index 1 goes to the list_0 row and index 0 to the list_2 row.
			int[] bonusValue = msystem.BonusHeartSeed(Memory.Instance.wild_MandrakeData_1["seed_id"]);
			
			if(i < show_num){
				
					switch(applist.name) {
						
					case "list_0":
						if(Memory.Instance.month_bonus_enable == "1"){
							UISysFontLabel help_msg = applist.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>();
							help_msg.Text = msystem.TextLoad(248);
							UILabel help_value = applist.transform.FindChild("value").gameObject.GetComponent<UILabel>();
							help_value.text = string.Format("+ {0}", bonusValue[1].ToString());

							show_cnt += 1;
						}else{
							// With bonuses disabled the row is hidden and not counted.
							applist.SetActiveRecursively(false);
						}
		          		break;
						
					case "list_1":
						if(Memory.Instance.month_bonus_enable == "1"){
							UISysFontLabel help_msg = applist.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>();
							help_msg.Text = msystem.TextLoad(249);
							UILabel help_value = applist.transform.FindChild("value").gameObject.GetComponent<UILabel>();
							help_value.text = string.Format("+ {0}", Memory.Instance.wild_MandrakeData_1["bonus_illust"]);

							show_cnt += 1;
						}else{
							applist.SetActiveRecursively(false);
						}
		          		break;
		          		
					case "list_2":
						if(Memory.Instance.month_bonus_enable == "1"){
							UISysFontLabel help_msg = applist.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>();
							// The /c placeholder in the text takes the seed's name from the
							// month_seed data.
							help_msg.Text = msystem.TextLoad(261).Replace("/c", OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("month_seed", "name", Memory.Instance.wild_MandrakeData_1["seed_id"])); //種のボーナス
							UILabel help_value = applist.transform.FindChild("value").gameObject.GetComponent<UILabel>();
							help_value.text = string.Format("+ {0}", bonusValue[0].ToString());
							show_cnt += 1;
						}else{
							applist.SetActiveRecursively(false);
						}
		          		break;
						
					case "list_3":
						// Child index i minus the three bonus slots gives the friend's position in
						// recv_FriendList.
						int friend_cnt = i - 3;
						UISysFontLabel my_msg = applist.transform.FindChild("msg").gameObject.GetComponent<UISysFontLabel>();
						my_msg.Text = msystem.TextLoad(250).Replace("/f", Memory.Instance.recv_FriendList[friend_cnt]["nick"]); //ある人のお手伝い
						UILabel my_value = applist.transform.FindChild("value").gameObject.GetComponent<UILabel>();
						// Each friend's help row shows plus one.
						my_value.text = string.Format("+ {0}", 1);

						show_cnt += 1;
		          		break;
						
					}
				
			}else{
				
				applist.SetActiveRecursively(false);
				
			}
				
			
			
		}

		// Asks the grid to reposition its children after rows were hidden.
		helpList_Grid.GetComponent<UIGrid>().repositionNow = true;
		
		if(show_cnt > 0){
			helpList_text.SetActiveRecursively(false);
		}else{
			helpList_text.SetActiveRecursively(true);
		}
		
		
		this.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
		
	}
	
	/// <summary>
	/// Plays the touch sound, spawns about_bonus_panel and opens it through its own state machine.
	/// </summary>
	void ShowBonusHelp(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		GameObject newPanel_bonus = Instantiate(about_bonus_panel, new Vector3(-800, 0, -500), Quaternion.identity) as GameObject;
		newPanel_bonus.GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
	}
	
	void Close_HelpList(){
		this.GetComponent<PlayMakerFSM>().Fsm.Event("closeWin");
	}

	static Dictionary<string, int> bs;
}
