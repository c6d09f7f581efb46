/*
 * Holds one friend's wild flower key and uuid; its button handler forwards both to the
 * wild_helpfriend three parents up, unless give_help is already set.
 */
using UnityEngine;

public class wild_friend : MonoBehaviour {
	
	public bool give_help;
	public string f_wild_flower_key;
	public string friend_uuid;
	
	public int friend_expire;
	public int friend_current;
	public int friend_max;
	
	private void GiveHelpBtn () {
		if(!give_help) {
			UnityEngine.GameObject detail_win = gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			detail_win.GetComponent<wild_helpfriend>().SendHelpFriend(f_wild_flower_key, friend_uuid);
		}
	}
}
