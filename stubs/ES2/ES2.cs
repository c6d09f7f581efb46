// Stand-in for the Easy Save 2 plug-in: a small working store of values, one file per key in the data folder; the encryption settings are kept, not applied.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class ES2Settings
{
	public string identifier;
	public bool encrypt;
	public string encryptionPassword;
	public ES2Settings(string identifier) { this.identifier = identifier; }
}

public static class ES2
{
	static string PathOf(string identifier)
	{
		string dir = Path.Combine(Application.persistentDataPath, "es2");
		Directory.CreateDirectory(dir);
		return Path.Combine(dir, Uri.EscapeDataString(identifier));
	}

	/// <summary>
	/// Values are stored as invariant text, so Load works only for types Convert.ChangeType can
	/// rebuild from a string, unlike Easy Save 2, which also saves Unity types.
	/// </summary>
	public static void Save<T>(T value, string identifier) { File.WriteAllText(PathOf(identifier), Convert.ToString(value, CultureInfo.InvariantCulture)); }
	public static void Save<T>(T value, string identifier, ES2Settings settings) { Save(value, identifier); }
	public static T Load<T>(string identifier) { return (T)Convert.ChangeType(File.ReadAllText(PathOf(identifier)), typeof(T), CultureInfo.InvariantCulture); }
	public static T Load<T>(string identifier, ES2Settings settings) { return Load<T>(identifier); }
	public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }
	public static bool Exists(string identifier, ES2Settings settings) { return Exists(identifier); }
	public static void Delete(string identifier) { File.Delete(PathOf(identifier)); }
	public static void Delete(string identifier, ES2Settings settings) { Delete(identifier); }
}
