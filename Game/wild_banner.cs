/*
 * Downloads a banner image and shows it on this object's material.
 */
using UnityEngine;

public class wild_banner : MonoBehaviour
{
		
		// Use this for initialization
		void Start ()
		{
				// The URL joins the resource server, bundle folder, /Notice/, banner name and
				// .png, all read from Memory.
				string _url = Memory.Instance.serverUrl_Resource + Memory.Instance.AssetBundlesFolder + "/Notice/" + Memory.Instance.month_event_banner_android + ".png";
				GetComponent<WebImageDownLoader> ().Load (_url, new WebImageDownLoader.delegate_RecProc (dlg_ReloadTexture));
		}
		
		void dlg_ReloadTexture (Texture2D arg_Texture)
		{
				// Runs as the download callback and replaces the material's main texture.
				renderer.material.SetTexture ("_MainTex", arg_Texture);
		
		}

}
