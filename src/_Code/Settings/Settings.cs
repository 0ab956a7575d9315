using UnityEngine;

public class Settings {

	// The paid edition. This build is the free one: nothing turns it on.
	public const bool IsPro = false;

	// GUI scale: the scripts lay out a 480x320 design, so a 640 pixel high screen is 2.
	public static float Scale
	{
		get { return Screen.height / 320f; }
	}

	public static float DPI
	{
		get { return Screen.dpi; }
	}

	public static string DeviceID
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	public static string Language
	{
		get { return "English"; }
	}

	// Suffix of the resources made for the screen's resolution.
	public static string Suffix
	{
		get { return Scale >= 2 ? "@2x" : ""; }
	}
	
}
