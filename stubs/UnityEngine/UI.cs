// Stand-in for Unity's uGUI components Text and Button (namespace UnityEngine.UI; the engine can't
// run here): they only keep the values that the scripts set.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		string textValue = "";
		public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }
		public Font font;
		public int fontSize = 14;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }
}
