using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Posts a form and reads the reply as a structure: the reply is T written by XmlSerializer. A
/// reply whose root is &lt;Error&gt; (&lt;result&gt;, &lt;message&gt;) goes to the error callback
/// with its values; a failed request or an unreadable reply goes there with -1.
/// </summary>
public class HttpRequester_ForStructure : MonoBehaviour
{
	public delegate void Response_Success_Function<T>(T result);
	public delegate void Response_Error_Function(int result, string message);

	public void Request_For_Structured<T>(string arg_URL, Dictionary<string, string> arg_Form, Response_Success_Function<T> arg_dlg_Success, Response_Error_Function arg_dlg_Error)
	{
		StartCoroutine(PostStructured<T>(arg_URL, arg_Form, arg_dlg_Success, arg_dlg_Error));
	}

	/// <summary>
	/// For answers that carry only a code: the callback gets the reply's result (0 = success)
	/// and message, or -1 when the request fails or the reply cannot be read.
	/// </summary>
	public void Request_None_Data(string arg_URL, Dictionary<string, string> arg_Form, Response_Error_Function arg_dlg_Result)
	{
		StartCoroutine(PostNoneData(arg_URL, arg_Form, arg_dlg_Result));
	}

	static WWW Post(string arg_URL, Dictionary<string, string> arg_Form)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in arg_Form) {
			form.AddField(field.Key, field.Value);
		}
		return new WWW(arg_URL, form);
	}

	private IEnumerator PostStructured<T>(string arg_URL, Dictionary<string, string> arg_Form, Response_Success_Function<T> arg_dlg_Success, Response_Error_Function arg_dlg_Error)
	{
		WWW www = Post(arg_URL, arg_Form);
		yield return www;

		if (www.error != null) {
			arg_dlg_Error(-1, www.error);
			yield break;
		}
		XmlDocument xml = new XmlDocument();
		T result = default(T);
		string failure = null;
		try {
			xml.LoadXml(www.text);
			if (xml.DocumentElement.Name != "Error") {
				result = (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(xml));
			}
		} catch (Exception e) {
			failure = e.Message;
		}
		if (failure != null) {
			arg_dlg_Error(-1, failure);
		} else if (xml.DocumentElement.Name == "Error") {
			arg_dlg_Error(Convert.ToInt32(xml.DocumentElement["result"].InnerText), xml.DocumentElement["message"].InnerText);
		} else {
			arg_dlg_Success(result);
		}
	}

	private IEnumerator PostNoneData(string arg_URL, Dictionary<string, string> arg_Form, Response_Error_Function arg_dlg_Result)
	{
		WWW www = Post(arg_URL, arg_Form);
		yield return www;

		if (www.error != null) {
			arg_dlg_Result(-1, www.error);
			yield break;
		}
		int result;
		string message;
		try {
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(www.text);
			result = Convert.ToInt32(xml.DocumentElement["result"].InnerText);
			message = xml.DocumentElement["message"].InnerText;
		} catch (Exception e) {
			result = -1;
			message = e.Message;
		}
		arg_dlg_Result(result, message);
	}
}
