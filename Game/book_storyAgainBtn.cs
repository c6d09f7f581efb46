/*
 * Replays an already unlocked story event from the book. When touched, it records the event type
 * and id and the book-to-event scene change in Memory.Instance, spawns the story loading prefab
 * cached in Start, and starts the story. A locked slot only plays a cancel sound.
 */
using UnityEngine;
using SmoothMoves;

public class book_storyAgainBtn : MonoBehaviour {
	
	public bool touched;
	public int eType;
	public int eID;
	
	private GameObject StoryLoading;
	
	void Start () {
		StoryLoading = GameObject.Find("main").gameObject.GetComponent<ingame>().StoryLoading;
	}
	
	void ViewStoryAgain () {
		if (touched) {
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			Memory.Instance.revieweven = "true";
			Memory.Instance.eventTypeGlobal = eType;
			Memory.Instance.eventIdGlobal = eID;
			Memory.Instance.fromScene = "book";
			Memory.Instance.toScene = "event";
			
			GameObject Loading = Instantiate(StoryLoading, new Vector3(3200, 0, -400), Quaternion.identity) as GameObject;
			eventScene scene = Loading.GetComponent<eventScene>();
			
			scene.StartStory();
		}
		else {
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		}
	}
}
