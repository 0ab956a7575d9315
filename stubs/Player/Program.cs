// Stand-in for the Unity player: the start. It loads the scene, runs frames and reads typed commands
// (tap NAME, touch X Y, swipe DX DY, tilt DX DY, stick X Y, type TEXT, wait SECONDS, show, quit); after
// each it prints the screen and the lines the log gained.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static int printed;

	public static void Main()
	{
		Start(Environment.TickCount & 0xFFFFFF);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "") continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			string error = Command(line);
			if (error != null) { Console.WriteLine(error); continue; }
			Print();
		}
		PlayerPrefs.Save();
	}

	// what the Unity player does at launch: Random from a seed (a launch's own, from the clock; the tests' 0),
	// the scene, then the frames up to the main menu
	public static void Start(int seed = 0)
	{
		EngineHost.Reset();
		UnityEngine.Random.seed = seed;
		Scene.Load();
		EngineHost.RunSeconds(2f);
	}

	// runs one command (all but quit); answers what was wrong with it, or null
	public static string Command(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		string[] numbers = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "tap":
				GUITexture button = Button(arg);
				if (button == null) return "no active button " + arg;
				Rect r = button.GetScreenRect();
				EngineHost.Tap(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
				EngineHost.RunSeconds(0.5f);
				return null;
			case "touch":
				if (numbers.Length != 2) return "touch X Y";
				EngineHost.Tap(new Vector2(Number(numbers[0]), Number(numbers[1])));
				EngineHost.RunSeconds(0.5f);
				return null;
			case "swipe":
				if (numbers.Length != 2) return "swipe DX DY";
				EngineHost.Swipe(new Vector2(Screen.width / 2, Screen.height / 2), new Vector2(Number(numbers[0]), Number(numbers[1])));
				EngineHost.RunSeconds(0.5f);
				return null;
			case "tilt":
				if (numbers.Length != 2) return "tilt DX DY";
				if (!SystemInfo.supportsGyroscope) return "no gyroscope (start with SS2_GYROSCOPE=1)";
				EngineHost.Tilt(new Vector2(Number(numbers[0]), Number(numbers[1])));
				EngineHost.RunSeconds(0.5f);
				return null;
			case "stick":
				if (numbers.Length != 2) return "stick X Y";
				if (Input.GetJoystickNames().Length == 0) return "no gamepad (start with SS2_GAMEPAD=1)";
				EngineHost.Stick(new Vector2(Mathf.Clamp(Number(numbers[0]), -1f, 1f), Mathf.Clamp(Number(numbers[1]), -1f, 1f)), 0.5f);
				EngineHost.RunSeconds(1f);
				return null;
			case "type":
				EngineHost.Type(arg);
				EngineHost.RunSeconds(0.5f);
				return null;
			case "wait":
				if (numbers.Length != 1) return "wait SECONDS";
				EngineHost.RunSeconds(Number(numbers[0]));
				return null;
			case "show":
				return null;
			default:
				return "commands: tap NAME, touch X Y, swipe DX DY, tilt DX DY, stick X Y, type TEXT, wait SECONDS, show, quit";
		}
	}

	static float Number(string s)
	{
		float value;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
	}

	// the active, enabled button of that name (its name, or its name before a screen anchor)
	static GUITexture Button(string name)
	{
		foreach (GameObject go in Printer.Shown())
		{
			if (go.name != name && !go.name.StartsWith(name + " ")) continue;
			foreach (Component c in go.GetComponents(typeof(GUITexture)))
				if (((GUITexture)c).enabled) return (GUITexture)c;
		}
		return null;
	}

	static void Print()
	{
		Console.WriteLine(Printer.Screen());
		for (; printed < EngineHost.Log.Count; printed++) Console.WriteLine("log: " + EngineHost.Log[printed]);
		Console.WriteLine();
	}
}
