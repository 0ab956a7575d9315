// Stand-in for Unity's UnityEngine.Object (the engine can't run here): a name, an instance id,
// Unity's "fake null" (a destroyed object compares equal to null), Destroy at the end of the frame
// and Instantiate as a deep copy of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal static int nextId = 1;
		internal int id = nextId++;
		internal bool destroyed;
		/// <summary>
		/// Equals compares references only: unlike Unity, a destroyed object here does not Equals
		/// null.
		/// </summary>
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		internal static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool deadA = IsDead(a), deadB = IsDead(b);
			if (deadA || deadB) return deadA && deadB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsDead(obj)) return;
			EngineHost.ScheduleDestroy(obj, Time.time + t);
		}

		public static Object Instantiate(Object original) { return Clone.Of(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone.Of(original, position, rotation);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
