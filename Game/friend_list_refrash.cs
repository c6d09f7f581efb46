/*
 * Reloads the friend list on a downward drag of more than 100 pixels, while this object's y is
 * between 0 and 300 and refrashOn is false. For example, a press at y 500 and a release at 380 is
 * enough. Setting refrashOn to true blocks repeats, and Start sets it to true.
 */
using UnityEngine;

public class friend_list_refrash : MonoBehaviour {
	
	public GameObject loadingPanel;
	float mouse_y_start;
	float mouse_y_end;
	public bool refrashOn = true;
	// Use this for initialization
	void Start () {
		refrashOn = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		
		if(Input.GetMouseButtonDown(0)){
			mouse_y_start = Input.mousePosition.y;
		}
		if(Input.GetMouseButtonUp(0)){
			mouse_y_end = Input.mousePosition.y;
			if(transform.position.y > 0 ){
				if(transform.position.y < 300 && refrashOn == false && (mouse_y_start - mouse_y_end) > 100){
					GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
					transform.parent.gameObject.GetComponent<friendsmain>().StartFriends();
					refrashOn = true;
				}
			}
		}
	}
}
