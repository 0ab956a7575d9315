// Stand-in for Unity's Input, Touch, Gyroscope and TouchScreenKeyboard (the engine can't run here): the
// touches of each frame come from a queue that EngineHost.Tap/Swipe fill, the device's turns and the
// gamepad's left stick from queues that EngineHost.Tilt/Stick fill. The gyroscope is there with the setting
// SS2_GYROSCOPE=1, the gamepad with SS2_GAMEPAD=1; no keys, no accelerometer. The on-screen keyboard gets
// its text from EngineHost.Type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// The device's gyroscope: its turn from upright (in Unity's axes), reported as the attitude a phone's
	// gyroscope gives, right-handed with z up (so that Euler(90, 0, 0) * (x, y, -z, -w) is the turn again).
	public sealed class Gyroscope
	{
		internal Quaternion turn = Quaternion.identity;
		public bool enabled;
		public Quaternion attitude
		{
			get
			{
				Quaternion a = Quaternion.Euler(-90f, 0f, 0f) * turn;
				return new Quaternion(a.x, a.y, -a.z, -a.w);
			}
		}
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static readonly Queue<Touch[]> queued = new Queue<Touch[]>();
		internal static readonly Queue<Vector2> turns = new Queue<Vector2>();
		internal static readonly Queue<Vector2> sticks = new Queue<Vector2>();
		internal static Vector2 stick;
		static readonly Gyroscope device = new Gyroscope();

		internal static bool Setting(string name) { return Environment.GetEnvironmentVariable(name) == "1"; }

		internal static void NextFrame()
		{
			current = queued.Count > 0 ? queued.Dequeue() : new Touch[0];
			if (sticks.Count > 0) stick = sticks.Dequeue();
			if (turns.Count > 0)
			{
				// right about the vertical, up about the device's own right axis
				Vector2 t = turns.Dequeue();
				device.turn = Quaternion.Euler(0f, t.x, 0f) * device.turn * Quaternion.Euler(-t.y, 0f, 0f);
			}
		}
		internal static void Reset()
		{
			queued.Clear();
			current = new Touch[0];
			turns.Clear();
			sticks.Clear();
			stick = Vector2.zero;
			device.turn = Quaternion.identity;
			device.enabled = false;
		}

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static Gyroscope gyro { get { return device; } }

		public static string[] GetJoystickNames() { return Setting("SS2_GAMEPAD") ? new[] { "Gamepad" } : new string[0]; }
		// the left stick: axis 1 to the right, axis 2 down (as a gamepad reports it)
		public static float GetAxis(string axisName)
		{
			if (axisName == "Joystick Axis 1") return stick.x;
			if (axisName == "Joystick Axis 2") return -stick.y;
			return 0f;
		}
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;

		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text)
		{
			open = new TouchScreenKeyboard { text = text ?? "" };
			return open;
		}
	}
}
