using UnityEngine;

/// <summary>
/// Int arrays in PlayerPrefs, kept as one comma-separated string under their key, so that the whole
/// array can be carried over with GetString and SetString.
/// </summary>
public static class PlayerPrefsEx
{
	public static void SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
	}

	public static int[] GetIntArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(stored))
		{
			return new int[0];
		}
		string[] parts = stored.Split(',');
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = int.Parse(parts[i]);
		}
		return values;
	}

	/// <summary>
	/// Replaces one element of the stored array.
	/// </summary>
	public static void ExchangeIntArray(string key, int index, int value)
	{
		int[] values = GetIntArray(key);
		values[index] = value;
		SetIntArray(key, values);
	}
}
