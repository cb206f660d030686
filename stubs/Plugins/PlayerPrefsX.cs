// Stand-in for the third-party PlayerPrefsX script: a string array kept in PlayerPrefs as one JSON text.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetStringArray(string key, string[] value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
	}

	public static string[] GetStringArray(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return new string[0];
		return JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key));
	}
}
