// Stand-in for Unity's Input, Touch and TouchScreenKeyboard (the engine can't run here): the touches
// of each frame come from a queue that EngineHost.Tap/Swipe fill; no joystick, no keys, no
// accelerometer. The on-screen keyboard gets its text from EngineHost.Type.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static readonly Queue<Touch[]> queued = new Queue<Touch[]>();

		internal static void NextFrame() { current = queued.Count > 0 ? queued.Dequeue() : new Touch[0]; }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		public static string[] GetJoystickNames() { return new string[0]; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;

		public string text;
		public bool done;
		public bool active;

		public static TouchScreenKeyboard Open(string text)
		{
			if (open != null) open.active = false;
			open = new TouchScreenKeyboard { text = text ?? "", active = true };
			return open;
		}
	}
}
