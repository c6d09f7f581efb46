/*
 * Fills one story chapter in the book from the "eventlist" data row for StoryListId. The row gives
 * up to seven event ids, and each one is bound by position to a slot button with a fixed event
 * type. Slots with id "0" are hidden. The others are unlocked or shown locked, depending on
 * msystem.CheckEvent. The title shows the full name only when at least one slot is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using OwlCodeExtensions;
using OwlDataAssetComponent;
using SmoothMoves;


public class book_storyList : MonoBehaviour {
	
	public int StoryListId;
	public GameObject titleObj;
	public GameObject[] EventSlot = new GameObject[7];
	/// <summary>
	/// Parallel to fieldname by index: slot i reads column fieldname[i] and gets type eType[i], so
	/// slot 3 reads "event2_id" with type 2.
	/// </summary>
	int[] eType = new int[]{1,1,1,2,3,3,3};
    string[] fieldname = new string[]{"event1_1_id","event1_2_id","event1_3_id","event2_id","event3_1_id","event3_2_id","event3_3_id"};
		
	public void ViewStorySlot () {
		Dictionary<string, string> result = OwlDataAssetManager.Instance.GetDataRow("eventlist", StoryListId.ToString());
		int storycount = 0;
		
		// event test
		for (int i = 0; i <= 6; i++) {
			
			if (result[fieldname[i]] == "0") {
				EventSlot[i].SetActiveRecursively(false);
			}
			else {
				if (Memory.Instance.nowVersion == "test") {
					storycount++;
					EventSlot[i].GetComponent<book_storyAgainBtn>().touched = true;
					EventSlot[i].GetComponent<book_storyAgainBtn>().eType = eType[i];
					EventSlot[i].GetComponent<book_storyAgainBtn>().eID = result[fieldname[i]].ToInt();
				}
				else {
					if (msystem.CheckEvent(eType[i], result[fieldname[i]].ToInt())) {
						storycount++;
						EventSlot[i].GetComponent<book_storyAgainBtn>().touched = true;
						EventSlot[i].GetComponent<book_storyAgainBtn>().eType = eType[i];
						EventSlot[i].GetComponent<book_storyAgainBtn>().eID = result[fieldname[i]].ToInt();
					}
					else {
						EventSlot[i].GetComponent<book_storyAgainBtn>().touched = false;
						EventSlot[i].GetComponent<UISprite>().spriteName = "UI_btn_collectstory_00";
					}
				}
			}
		}
		// Runs after the hiding so the grid closes the gaps left by "0" slots.
		GetComponent<UIGrid>().Reposition();
		
		// Two seen events give storycount 2 and the title "gtitle title". None seen shows only
		// gtitle, in the other colour.
		if (storycount > 0) {
			titleObj.GetComponent<UISysFontLabel>().color = OwlColorExtensions.StringColor("503a3a");
			titleObj.GetComponent<UISysFontLabel>().Text = string.Format("{0} {1}", result["gtitle"],result["title"]);
		}
		else {
			titleObj.GetComponent<UISysFontLabel>().color = OwlColorExtensions.StringColor("beb5a2");
			titleObj.GetComponent<UISysFontLabel>().Text = string.Format("{0}", result["gtitle"]);
		}
	}
	
}
