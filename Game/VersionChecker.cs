using UnityEngine;
using System.Collections;
using System.Xml;

public class VersionChecker : MonoBehaviour {
	public delegate void delegate_Result(int arg_Result);
	/// <summary>
	/// Result codes: 0 means the versions differ, 1 means they match, 2 means asset download is
	/// stopped, and 3 means maintenance.
	/// </summary>
	public void IsAvailableVersion(string arg_IP, string arg_CurrentVersion, delegate_Result arg_del_Result)
	{

		StartCoroutine(cor_IsAvailableVersion(arg_IP, arg_CurrentVersion, arg_del_Result));
	}

	public delegate void delegate_ConResult(int arg_Result, string arg_Version);
	public void IsAvailableConVersion(string arg_IP, string arg_CurrentVersion, delegate_ConResult arg_del_Result)
	{
		
		StartCoroutine(cor_IsAvailableConVersion(arg_IP, arg_CurrentVersion, arg_del_Result));
	}

	/// <summary>
	/// The random key query keeps caches from serving an old cfg file.
	/// </summary>
	IEnumerator cor_IsAvailableVersion(string arg_IP, string arg_CurrentVersion, delegate_Result arg_del_Result)
	{
		// 인터넷 상의 PatchList문서 파일을 읽어들인다.
		WWW www_PatchList  = new WWW(arg_IP + "Version.cfg?key=" + Random.Range(0,1000000000));
		
		yield return www_PatchList;
		
		// 인터넷 상의 최신 버전을 확인한다.
		XmlDocument xmldoc_Server = new XmlDocument();
		// A null resolver stops LoadXml from fetching external DTDs or entities.
		xmldoc_Server.XmlResolver = null;
		// A failed fetch or a text that is not XML leaves the document empty.
		try { xmldoc_Server.LoadXml(www_PatchList.text); } catch (XmlException) { }
		

		
		XmlNodeList nlst_Version = xmldoc_Server.SelectNodes("//version");

		// With no version value the check failed, and it reports as maintenance ("1", result 3).
		XmlNode node_Value = nlst_Version.Count == 0 ? null : nlst_Version.Item(0).Attributes.GetNamedItem("value");
		string Version = node_Value == null ? "1" : node_Value.Value;

		// "0" and "1" are server flags checked before comparison, so a current version of "0" or
		// "1" never reports a match.
		if(Version.Equals("0")) //에셋버전 다운로드 정지 시
		{
			arg_del_Result(2);
		}else if(Version.Equals("1")){ //점검중
			arg_del_Result(3);
		}else if(arg_CurrentVersion.Equals(Version)) // 현재 버전과 인터넷상의 버전을 비교한다.
		{
			arg_del_Result(1);
		}else
		{
			arg_del_Result(0);
		}
		
	}

	/// <summary>
	/// Only returns 0 or 1, plus the server version string; no reserved flags are checked.
	/// </summary>
	IEnumerator cor_IsAvailableConVersion(string arg_IP, string arg_CurrentVersion, delegate_ConResult arg_del_Result)
	{
		// 인터넷 상의 PatchList문서 파일을 읽어들인다.
		WWW www_PatchList  = new WWW(arg_IP + "Con_Version.cfg?key=" + Random.Range(0,1000000000));
		
		yield return www_PatchList;
		
		// 인터넷 상의 최신 버전을 확인한다.
		XmlDocument xmldoc_Server = new XmlDocument();
		xmldoc_Server.XmlResolver = null;
		try { xmldoc_Server.LoadXml(www_PatchList.text); } catch (XmlException) { }
		
		XmlNodeList nlst_Version = xmldoc_Server.SelectNodes("//version");
		
		// With no version value the check failed, and it reports as a match (1): no update is offered.
		XmlNode node_Value = nlst_Version.Count == 0 ? null : nlst_Version.Item(0).Attributes.GetNamedItem("value");
		string Version = node_Value == null ? arg_CurrentVersion : node_Value.Value;
		
		if(arg_CurrentVersion.Equals(Version)) // 현재 버전과 인터넷상의 버전을 비교한다.
		{
			arg_del_Result(1,Version);
		}else
		{
			arg_del_Result(0,Version);
		}
		
	}
}
