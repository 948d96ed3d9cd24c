using UnityEngine;

/// <summary>
/// Stores a bool in PlayerPrefs as 1 or 0, under the very key it is given.
/// </summary>
public static class PlayerPrefsUtility
{
	public static bool GetBool(string key, bool defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		return PlayerPrefs.GetInt(key) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
