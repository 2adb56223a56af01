// Stand-in for CryptoPlayerPrefs (not the plugin): kept unencrypted in PlayerPrefs under "crypto:" + key,
// apart from plain keys of the same name.
using System.Text.Json;
using UnityEngine;

public static class CryptoPlayerPrefs
{
	const string P = "crypto:";
	public static int GetInt(string key, int fallback = 0) { return PlayerPrefs.GetInt(P + key, fallback); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(P + key, value); }
}

public static class CryptoPlayerPrefsX
{
	const string P = "crypto:";
	public static bool GetBool(string key, bool fallback) { return PlayerPrefs.GetInt(P + key, fallback ? 1 : 0) != 0; }
	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(P + key, value ? 1 : 0); }
	// one JSON string; null if never set
	public static string[] GetStringArray(string key)
	{
		return PlayerPrefs.HasKey(P + key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(P + key)) : null;
	}
	public static void SetStringArray(string key, string[] value) { PlayerPrefs.SetString(P + key, JsonSerializer.Serialize(value)); }
}
