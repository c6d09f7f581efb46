/*
 * Component whose only method, ShowMyInfo, has an empty body.
 */
using UnityEngine;
using OwlDataAssetComponent;

public class wild_mypot : MonoBehaviour {
	
	public void ShowMyInfo(){
	}
}
