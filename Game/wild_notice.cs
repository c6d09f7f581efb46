/*
 * Downloads a notice image whose URL is built from Memory settings and puts it on this renderer as
 * the main texture.
 */
using UnityEngine;

public class wild_notice : MonoBehaviour {
	
	void Start(){
		var texture_url=string.Format("{0}{1}/Notice/{2}.png",Memory.Instance.serverUrl_Resource,Memory.Instance.AssetBundlesFolder,Memory.Instance.month_event_notice_android);
		GetComponent<WebImageDownLoader> ().Load (texture_url, dlg_ReloadTexture);
	}
	private void dlg_ReloadTexture(Texture2D arg_Texture)
	{
		renderer.material.SetTexture("_MainTex",arg_Texture);
	}
}
