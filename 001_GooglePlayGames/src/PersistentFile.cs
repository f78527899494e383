/*
 * Static pass-throughs to Unity's PlayerPrefs key-value store, which TemporaryFile uses for the
 * values it needs to read its files back. Overloads without a default return PlayerPrefs' own
 * defaults for a missing key: 0, 0f or an empty string.
 */
using pumpkin.events;
using pumpkin.text;
public class PersistentFile
{
	public PersistentFile()
	{
	}

	public static void deleteAll()
	{
		// Removes every key, including those TemporaryFile needs to read its files back.
		UnityEngine.PlayerPrefs.DeleteAll();
	}

	public static void deleteKey(string key)
	{
		UnityEngine.PlayerPrefs.DeleteKey(key);
	}

	public static float getFloat(string key)
	{
		return UnityEngine.PlayerPrefs.GetFloat(key);
	}

	public static float getFloat(string key, float defaultValue)
	{
		return UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static int getInt(string key)
	{
		return UnityEngine.PlayerPrefs.GetInt(key);
	}

	public static int getInt(string key, int defaultValue)
	{
		return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
	}

	public static string getString(string key)
	{
		return UnityEngine.PlayerPrefs.GetString(key);
	}

	public static string getString(string key, string defaultValue)
	{
		return UnityEngine.PlayerPrefs.GetString(key, defaultValue);
	}

	public static bool hasKey(string key)
	{
		return UnityEngine.PlayerPrefs.HasKey(key);
	}

	public static void save()
	{
		// Writes pending changes to storage now instead of waiting for the application to quit.
		UnityEngine.PlayerPrefs.Save();
	}

	public static void setFloat(string key, float value)
	{
		UnityEngine.PlayerPrefs.SetFloat(key, value);
	}

	public static void setInt(string key, int value)
	{
		UnityEngine.PlayerPrefs.SetInt(key, value);
	}

	public static void setString(string key, string value)
	{
		UnityEngine.PlayerPrefs.SetString(key, value);
	}
}
