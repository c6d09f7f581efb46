using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Posts a form and hands the reply to the caller as an XML document, declaration kept, so
/// ChildNodes[1] is the root. The error handler is called only when the request or the XML fails;
/// a status inside the XML goes to the callback.
/// </summary>
public class HttpRequester : MonoBehaviour
{
	public delegate void delegate_RecProc(XmlDocument arg_Xml);
	public delegate void delegate_ErrorHandler();

	public void Request_Form(string arg_URL, Dictionary<string, string> arg_Form, delegate_RecProc arg_dlg_Return, delegate_ErrorHandler arg_dlg_Error)
	{
		StartCoroutine(PostForm(arg_URL, arg_Form, arg_dlg_Return, arg_dlg_Error));
	}

	private IEnumerator PostForm(string arg_URL, Dictionary<string, string> arg_Form, delegate_RecProc arg_dlg_Return, delegate_ErrorHandler arg_dlg_Error)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in arg_Form) {
			form.AddField(field.Key, field.Value);
		}
		WWW www = new WWW(arg_URL, form);
		yield return www;

		if (www.error != null) {
			arg_dlg_Error();
			yield break;
		}
		XmlDocument xml = new XmlDocument();
		try {
			xml.LoadXml(www.text);
		} catch (XmlException) {
			xml = null;
		}
		if (xml == null) {
			arg_dlg_Error();
		} else {
			arg_dlg_Return(xml);
		}
	}
}
