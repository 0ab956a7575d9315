// Stand-in for the Unity player: the phone's screen, printed. Every active GUIText under "GUI" with its
// text, then the names of the active, enabled GUITextures (the buttons a tap can reach), then the button
// that the gamepad highlights, when there is one.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Printer
{
	public static string Screen()
	{
		StringBuilder text = new StringBuilder();
		List<string> buttons = new List<string>();
		foreach (GameObject go in Shown())
		{
			foreach (Component c in go.GetComponents(typeof(GUIText)))
			{
				GUIText t = (GUIText)c;
				if (t.enabled && t.text != "") text.Append(go.name + ": " + t.text.Replace("\n", " / ") + "\n");
			}
			foreach (Component c in go.GetComponents(typeof(GUITexture)))
				if (((GUITexture)c).enabled) buttons.Add(go.name);
		}
		text.Append("buttons: " + string.Join(" ", buttons));
		if (Menus.Menu != null && Menus.Menu.ChosenButton != null) text.Append("\ngamepad: " + Menus.Menu.ChosenButton.name);
		return text.ToString();
	}

	// The active GUI objects, in the order of the hierarchy.
	public static List<GameObject> Shown()
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in EngineHost.AllObjects())
			if (go.name == "GUI" && go.transform.parent == null) Collect(go.transform, found);
		return found;
	}

	static void Collect(Transform t, List<GameObject> found)
	{
		if (!t.gameObject.activeInHierarchy) return;
		found.Add(t.gameObject);
		foreach (Transform child in t) Collect(child, found);
	}
}
