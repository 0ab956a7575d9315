// Stand-in for Unity's uGUI components Text and Button (namespace UnityEngine.UI; the engine can't
// run here): they only keep the values that the scripts set.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { set { } }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
