#pragma warning disable 0108
using UnityEngine;

public class Saver : MonoBehaviour {

	// Every value is kept in PlayerPrefs as a string (invariant culture), so Get(key) is "" when a key
	// was never set and reads any value back: ints as digits, floats round-trip, bools as "1"/"0".

	public static string Get(string Key)
	{
		return PlayerPrefs.GetString(Key, "");
	}

	public static int GetInt(string Key)
	{
		int Value = 0;
		// TryParse leaves 0 on failure, so a missing key or "1.5" reads as 0.
		int.TryParse(Get(Key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Value);
		return Value;
	}

	public static float GetFloat(string Key)
	{
		float Value = 0;
		float.TryParse(Get(Key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Value);
		return Value;
	}

	public static bool GetBoolean(string Key)
	{
		// Only "1" is true; anything else, including "", is false.
		return Get(Key) == "1";
	}

	// Dates are stored as DateTime.ToString(); a missing or unreadable one is long ago.
	public static System.DateTime GetDate(string Key)
	{
		System.DateTime Value;
		if (System.DateTime.TryParse(Get(Key), out Value)) return Value;
		// A missing or unreadable date reads as 1 January 2000.
		return new System.DateTime(2000, 1, 1);
	}

	public static void Set(string Key, string Value)
	{
		PlayerPrefs.SetString(Key, Value);
	}

	public static void Set(string Key, int Value)
	{
		Set(Key, Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static void Set(string Key, bool Value)
	{
		Set(Key, Value ? "1" : "0");
	}

	public static void Set(string Key, float Value)
	{
		// "R" keeps enough digits for the float to read back exactly.
		Set(Key, Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
	}

	public static void SetFloat(string Key, float Value)
	{
		Set(Key, Value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
	
}
