// Stand-in for the PlayerPrefsX helper script, over UnityEngine.PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static string[] GetStringArray(string key)
	{
		string[] values = new string[PlayerPrefs.GetInt(key + "#", 0)];
		for (int i = 0; i < values.Length; i++)
			values[i] = PlayerPrefs.GetString(key + "_" + i, "");
		return values;
	}

	public static void SetStringArray(string key, string[] values)
	{
		values = values ?? new string[0];
		PlayerPrefs.SetInt(key + "#", values.Length);
		for (int i = 0; i < values.Length; i++)
			PlayerPrefs.SetString(key + "_" + i, values[i]);
	}
}
