// Stand-in for the PlayerPrefsX array helper: int and string arrays kept in the engine's
// PlayerPrefs. Ints are one string of numbers joined by commas; strings are a count under the key
// and each element under key + "_" + index, so any text (empty too) round-trips.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
	}

	/// <summary>The saved array; empty when none is saved.</summary>
	public static int[] GetIntArray(string key)
	{
		string joined = PlayerPrefs.GetString(key, "");
		if (joined.Length == 0)
			return new int[0];
		return Array.ConvertAll(joined.Split(','), int.Parse);
	}

	public static void SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetInt(key, stringArray.Length);
		for (int i = 0; i < stringArray.Length; i++)
			PlayerPrefs.SetString(key + "_" + i, stringArray[i]);
	}

	/// <summary>The saved array; empty when none is saved.</summary>
	public static string[] GetStringArray(string key)
	{
		int count = PlayerPrefs.GetInt(key, 0);
		string[] result = new string[count];
		for (int i = 0; i < count; i++)
			result[i] = PlayerPrefs.GetString(key + "_" + i, "");
		return result;
	}
}
