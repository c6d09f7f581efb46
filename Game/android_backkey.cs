using UnityEngine;

public class android_backkey : MonoBehaviour {
	public GameObject exitPanel; //종료메시지
	/// <summary>
	/// Stays true until android_backwin.CloseWin clears it, so holding the back key opens only one
	/// exit panel.
	/// </summary>
	public bool isBackKeyPressed; // BackKEY_Down 중복 실행 막기
	
	// Use this for initialization
	void Start () {
		isBackKeyPressed = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// 안드로이드에서 ESC키(=Android.KEYCODE_BACK)를 누르면 Exit
		if(!isBackKeyPressed && Application.platform == RuntimePlatform.Android)
		{
			// GetKey is true on every frame the key is held; the flag above limits this to a
			// single panel.
			if (Input.GetKey(KeyCode.Escape))
			{
				isBackKeyPressed = true;
				OpenSysWin();
			}
		}	
	}
	
	//게임 나가기
	private void OpenSysWin()
	{
		Vector3 cameraPos = GameObject.Find("Camera").gameObject.transform.position;
		// Positions the panel relative to the camera at z -550.
		Instantiate(exitPanel, new Vector3(cameraPos.x + 320, cameraPos.y + 480, -550), Quaternion.identity);
	}
}
