using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Downloads the bundles named in the resource server's patch list into the data folder, one
/// file per frame, and opens a downloaded bundle. The download state is shared by every loader,
/// since the start screen polls it from its own component.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
	public delegate void delegate_ErrorHandler();
	public delegate void delegate_RecProc(AssetBundle arg_Bundle);

	static string currentFile;
	static float currentProgress;
	static int loadedFiles;
	static int totalFiles;

	/// <summary>
	/// Downloads the bundles not yet in the data folder or listed with another version than the
	/// one downloaded; a failed download calls arg_dlg_Error.
	/// </summary>
	public void LoadAssetBundles(delegate_ErrorHandler arg_dlg_Error)
	{
		Begin();
		StartCoroutine(DownloadBundles(false, arg_dlg_Error));
	}

	/// <summary>
	/// Downloads every bundle of the patch list again.
	/// </summary>
	public void ForceLoadAssetBundles()
	{
		Begin();
		StartCoroutine(DownloadBundles(true, null));
	}

	/// <summary>
	/// Until the patch list is read the total is unknown (-1), so the counts do not match yet.
	/// </summary>
	static void Begin()
	{
		currentFile = null;
		currentProgress = 0;
		loadedFiles = 0;
		totalFiles = -1;
	}

	private IEnumerator DownloadBundles(bool arg_All, delegate_ErrorHandler arg_dlg_Error)
	{
		string url = string.Format("{0}{1}/Android/", Memory.Instance.serverUrl_Resource, Memory.Instance.AssetBundlesFolder);
		WWW www_PatchList = new WWW(url + "PatchList.txt");
		yield return www_PatchList;
		if (www_PatchList.error != null) {
			if (arg_dlg_Error != null) arg_dlg_Error();
			yield break;
		}

		// A line a file, "name version"; the version downloaded last is kept per file.
		List<string[]> files = new List<string[]>();
		foreach (string line in www_PatchList.text.Split('\n')) {
			string[] entry = line.Trim().Split(' ');
			if (entry[0].Length > 0 && (arg_All || !File.Exists(BundlePath(entry[0])) || PlayerPrefs.GetString("bundle " + entry[0]) != entry[1])) files.Add(entry);
		}
		totalFiles = files.Count;

		foreach (string[] entry in files) {
			string file = entry[0];
			currentFile = file;
			currentProgress = 0;
			WWW www_Bundle = new WWW(url + file);
			yield return www_Bundle;
			if (www_Bundle.error != null) {
				if (arg_dlg_Error != null) arg_dlg_Error();
				yield break;
			}
			File.WriteAllBytes(BundlePath(file), www_Bundle.bytes);
			PlayerPrefs.SetString("bundle " + file, entry[1]);
			currentProgress = 100;
			loadedFiles++;
		}
		currentFile = null;
	}

	static string BundlePath(string arg_File)
	{
		return Path.Combine(Application.persistentDataPath, arg_File);
	}

	/// <summary>
	/// Marks the downloaded files to be left out of device backups, which only iOS has; nothing
	/// to mark here.
	/// </summary>
	public void MarkingBackupSkipAttr()
	{
	}

	/// <summary>
	/// Opens a downloaded bundle and hands it over on a later frame.
	/// </summary>
	public void GetSingleAssetBundle(string arg_File, delegate_RecProc arg_dlg_Return)
	{
		StartCoroutine(OpenBundle(arg_File, arg_dlg_Return));
	}

	private IEnumerator OpenBundle(string arg_File, delegate_RecProc arg_dlg_Return)
	{
		yield return null;
		arg_dlg_Return(AssetBundle.CreateFromFile(BundlePath(arg_File)));
	}

	/// <summary>
	/// The file being downloaded, null when none is.
	/// </summary>
	public string GetCurrentLoadingFile_Name()
	{
		return currentFile;
	}

	/// <summary>
	/// Progress of the current file, 0 to 100.
	/// </summary>
	public float GetCurrentLoadingFile_Progress()
	{
		return currentProgress;
	}

	public int GetLoadedFileNumber()
	{
		return loadedFiles;
	}

	public int GetTotalFileNumberToLoad()
	{
		return totalFiles;
	}
}
