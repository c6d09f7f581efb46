using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebImageDownLoader : MonoBehaviour
{
	public void Load (string arg_URL, delegate_RecProc arg_dlg_Return)
	{
		StartCoroutine(GetDataFromServer(arg_URL,arg_dlg_Return));
	}

	private IEnumerator GetDataFromServer (string arg_URL, delegate_RecProc arg_dlg_Return)
	{
		WWW www = new WWW(arg_URL);
		// Suspends the coroutine until the request finishes.
		yield return www;
		if (www.error != null) {
		} else {
			// The delegate runs only for responses larger than 10000 bytes, so failed or smaller
			// downloads never call it.
			if (www.bytes.Length > 10000) {
				arg_dlg_Return (www.texture);
			}
		}
	}

	/// <summary>
	/// Callback that receives the downloaded texture.
	/// </summary>
	public delegate void delegate_RecProc (Texture2D arg_Image);
}
