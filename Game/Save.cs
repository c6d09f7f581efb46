using UnityEngine;

/// <summary>
/// Writes the device key store read by Load.
/// </summary>
public static class Save {
	public static void SaveString(string key, string value){
		PlayerPrefs.SetString(key, value);
	}

	public static void DeleteAll(){
		PlayerPrefs.DeleteAll();
	}
}
