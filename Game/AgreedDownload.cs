/*
 * On Continue, has the main panel's app_start start the agreed data download, then destroys this
 * dialog.
 */
using UnityEngine;

public class AgreedDownload : MonoBehaviour {
	
	public GameObject mainPanel;

	//수정된 img 불러오기 동의
	void Continue(){
		mainPanel.GetComponent<app_start>().AgreedAlertDataDownload();
		
		Destroy(this.gameObject);
	}
	
}
