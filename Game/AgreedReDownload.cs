/*
 * Continue starts an asset re-download through the main panel's app_start; either action then
 * destroys this dialog.
 */
using UnityEngine;

public class AgreedReDownload : MonoBehaviour {
	
	public GameObject mainPanel;

	void Continue(){
		mainPanel.GetComponent<app_start>().ReDownLoadAsset();
		Destroy(this.gameObject);
	}
	
	void CloseWin(){
		Destroy(this.gameObject);
	}
}
