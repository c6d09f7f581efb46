/*
 * Binds each child's eventSlot to the story id of the shown eventlist row at the same index and
 * draws it. Children beyond the row count are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class book_list_story : MonoBehaviour {
	
	void Start () {
		Dictionary<int, Dictionary<string, string>> getDB = OwlDataAssetManager.Instance.
				FindData("eventlist", "show", "1");
				
		for(int i = 0 ; i < this.transform.GetChildCount() ; i++){
			if(i < getDB.Count) {
				GameObject temp = this.transform.GetChild(i).gameObject.transform.FindChild("eventSlot").gameObject;
				temp.GetComponent<book_storyList>().StoryListId = getDB[i]["id"].ToInt();
				temp.GetComponent<book_storyList>().ViewStorySlot();
			} else {
				Destroy(this.transform.GetChild(i).gameObject);
			}
		}
	}
}
