/*
 * ShowImage opens a notice window via the FSM and downloads check_{type}.png into the images
 * material. CloseWin closes it and resumes main's version check, and GameShutdown quits.
 */
using UnityEngine;

public class serverdown : MonoBehaviour {
	public GameObject images; //이미지
	public GameObject main;
	public GameObject shutdown;

	// Use this for initialization
	void Start () {
	
	}
	
	public void ShowImage(int type)
	{
		GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
		ReloadTexture(type);
	}
	
	public void ReloadTexture(int type)
	{
		// The resource URL and asset folder are joined with no separator added. For type 3, the
		// path then ends in /Notice/check_3.png.
		string downloadURL = string.Format("{0}{1}/Notice/check_{2}.png",Memory.Instance.serverUrl_Resource, Memory.Instance.AssetBundlesFolder, type.ToString());
		GetComponent<WebImageDownLoader>().Load(downloadURL, dlg_ReloadTexture);
	}
	
	private void dlg_ReloadTexture(Texture2D arg_Texture)
	{
		images.renderer.material.SetTexture("_MainTex", (Texture)arg_Texture);
	}
	
	void CloseWin()
	{
		GetComponent<PlayMakerFSM>().Fsm.Event("close");
		// The FSM is told to close before the version check restarts on main.
		main.GetComponent<app_start>().CheckVersionStart();
	}
	
	void GameShutdown()
	{
		Application.Quit();
	}
}
