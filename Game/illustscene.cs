/*
 * Shows one illustration full-screen and saves screenshots of it. IllustViewStart loads the bundle
 * for Memory.ShowIllust, and ShowIllust instantiates its illust_book prefab while keeping the
 * bundle open. ChangeIllustImage then selects the sprite, fills the title and artist labels and
 * routes touches to the FSM's next event. closeScene unloads the bundle and destroys both objects,
 * while ScreenSave captures a timestamped PNG and copies it through a Java helper three seconds
 * later before sending saveok.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using OwlDataAssetComponent;


public class illustscene : MonoBehaviour {
	private string m_str_FileName;

	public GameObject infoWin;
	public GameObject touchScreen;
	GameObject ChangeIllustOBJ;
	GameObject LoadIllustObj;
	
	AssetBundle get_AssetBundle;
	
	public void IllustViewStart() {
		string str_AssetBundle_Illust = string.Format("Illust_{0}.unity3d", Memory.Instance.ShowIllust.ToString());
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle(str_AssetBundle_Illust, ShowIllust);
	}
	
	private void ShowIllust(AssetBundle tmp_AssetBundle){
		string prefab_illust = string.Format("illust_book_{0}", Memory.Instance.ShowIllust.ToString());
		LoadIllustObj = (GameObject)tmp_AssetBundle.Load(prefab_illust);
		// The prefab is placed 320 units right of this object, 10 units nearer in z, at height
		// 480.
		ChangeIllustOBJ = Instantiate(LoadIllustObj, new Vector3((transform.position.x+320), 480, transform.position.z-10), Quaternion.identity)as GameObject;

		// The bundle stays loaded until closeScene, which unloads it with true so the loaded
		// prefab and its assets are released as well.
		get_AssetBundle = tmp_AssetBundle;
		
		ChangeIllustImage();
	}
	
	void ChangeIllustImage (){
		ChangeIllustOBJ.GetComponent<tk2dBaseSprite>().spriteId = ChangeIllustOBJ.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("illust_" + Memory.Instance.ShowIllust.ToString());
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysPageSE();
		
		Dictionary<string, string> getIllustInfo = OwlDataAssetManager.Instance.GetDataRow("illustInfo", Memory.Instance.ShowIllust.ToString());
		
		(infoWin.transform.FindChild("title")).gameObject.GetComponent<UISysFontLabel>().Text = getIllustInfo["title"];
		(infoWin.transform.FindChild("artist")).gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(88) +" "+ getIllustInfo["artist"];
		
		touchScreen.GetComponent<tk2dButton>().ButtonDownEvent += showInterface;
	}
	
	void closeScene(){
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		
		get_AssetBundle.Unload(true);
		Destroy(ChangeIllustOBJ);
		Destroy(gameObject);
	}
	
	void takeIllust(){
		GetComponent<PlayMakerFSM>().Fsm.Event("screenshot");
	}
	
	void showInterface(tk2dButton source){
		GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
	
	void ScreenSave(){
		GetComponent<PlayMakerFSM>().Fsm.Event("save_ok");
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCameraSE();

		CaptureScreenShot("Mandrake.png", true);
	}
	
	IEnumerator WaitCapture() {
		// The wait gives CaptureScreenshot, which writes its file after the call returns, time to
		// finish before the copy.
		yield return new WaitForSeconds( 3.0f );
		
		// Write Save Path
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject m_obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		using(AndroidJavaObject jo = new AndroidJavaObject ("veltalor.util.Screenshot"))
		{
			// The copy reads m_str_FileName from Application.persistentDataPath, where a bare
			// screenshot name is written on mobile.
			jo.Call ("CopyFileToCamera", m_obj_Activity,
				Application.persistentDataPath, m_str_FileName);
		}
		GetComponent<PlayMakerFSM>().Fsm.Event("saveok");
	}
	
	public void CaptureScreenShot(string arg_FileName, bool arg_Numbering){
		if(arg_Numbering){
			// With numbering the name gets a timestamp prefix, e.g.
			// "2024_01_02_03_04_05_Mandrake.png"; the HH format is 24-hour. Without numbering the
			// previous file name is reused.
			m_str_FileName = System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_") + arg_FileName;
		}
		Application.CaptureScreenshot(m_str_FileName);
		StartCoroutine("WaitCapture");
	}
}
