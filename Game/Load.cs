using UnityEngine;

/// <summary>
/// Reads the device key store (account keys, ad flag); an absent key reads as "".
/// </summary>
public static class Load {
	public static string LoadString(string key){
		return PlayerPrefs.GetString(key);
	}
}
