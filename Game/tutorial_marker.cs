/*
 * Makes a tappable marker that, when pressed, tells the main tutorial_scene to show step tutoID,
 * or to end the tutorial when tutoID is 99, then removes itself.
 */
using UnityEngine;

public class tutorial_marker : MonoBehaviour {

	public int tutoID;

	void Start () {
		GetComponent<tk2dButton>().ButtonPressedEvent += TouchMarker;
	}
	
	void TouchMarker(tk2dButton source) {
		
		if(tutoID == 99){
			//チュートリアル終了
			GameObject.Find("main").gameObject.GetComponent<tutorial_scene> ().EndTutorial();
		} else {
			//チュートリアル進行
			GameObject.Find("main").gameObject.GetComponent<tutorial_scene> ().ShowTutoProcess(tutoID);
		}

		
		Destroy(this.gameObject);
	}
	
}
