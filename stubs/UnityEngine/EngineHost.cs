// Stand-in for the Unity player loop (the engine can't run here): the scene's objects, adding
// components (Awake), one frame (Start, Update, coroutines, end-of-frame Destroy), the log, the
// touch queue and the on-screen keyboard. The console player and the tests drive it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();

		public static List<string> Log = new List<string>();

		// empty scene, time 0, no coroutines/touches/keyboard, empty log, prefs reloaded from the file
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			Coroutines.all.Clear();
			WWW.pending.Clear();
			Resources.loaded.Clear();
			Input.Reset();
			TouchScreenKeyboard.open = null;
			PlayerPrefs.Unload();
			SceneStandIn.Reset();
			Time.frame = 0;
			Time.now = 0f;
			Random.seed = 0f;
			Object.nextId = 1;
			Log.Clear();
		}

		public static void Frame()
		{
			Time.frame++;
			// Each frame advances game time by exactly Time.FixedStep, so a WaitForSeconds or a
			// timer always ends after the same count of frames; in Unity, frame lengths vary with
			// the device.
			Time.now = Time.frame * Time.FixedStep;
			Input.NextFrame();
			WWW.AnswerPending();
			MonoBehaviour[] now = behaviours.ToArray();
			foreach (MonoBehaviour b in now)
			{
				if (!Runs(b) || b.started) continue;
				b.started = true;
				object result = Call(b, "Start");
				if (result is System.Collections.IEnumerator e) Coroutines.Start(b, e, null);
			}
			// Only Start and Update are called each frame; Unity also calls FixedUpdate and
			// LateUpdate, which scripts never receive in this loop.
			foreach (MonoBehaviour b in now)
				if (Runs(b) && b.started) Call(b, "Update");
			Coroutines.RunFrame();
			ApplyDestroys();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / Time.FixedStep)); }

		// a touch: Began this frame, Ended the next
		public static void Tap(Vector2 screenPoint)
		{
			Input.queued.Enqueue(new[] { new Touch { position = screenPoint, phase = TouchPhase.Began } });
			Input.queued.Enqueue(new[] { new Touch { position = screenPoint, phase = TouchPhase.Ended } });
		}

		// Began at from, Moved by delta over three frames, Ended
		public static void Swipe(Vector2 from, Vector2 delta)
		{
			const int steps = 3;
			Input.queued.Enqueue(new[] { new Touch { position = from, phase = TouchPhase.Began } });
			Vector2 step = delta / steps, at = from;
			for (int i = 0; i < steps; i++)
			{
				at += step;
				Input.queued.Enqueue(new[] { new Touch { position = at, deltaPosition = step, phase = TouchPhase.Moved } });
			}
			Input.queued.Enqueue(new[] { new Touch { position = at, phase = TouchPhase.Ended } });
		}

		// the device turns by that many degrees, right and up, over three frames
		public static void Tilt(Vector2 degrees)
		{
			for (int i = 0; i < 3; i++) Input.turns.Enqueue(degrees / 3);
		}

		// the gamepad's left stick is held at that point (x right, y up, each -1 to 1) for that long, then let go
		public static void Stick(Vector2 at, float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds / Time.FixedStep); i++) Input.sticks.Enqueue(at);
			Input.sticks.Enqueue(Vector2.zero);
		}

		// the open on-screen keyboard gets this text and is done
		public static void Type(string text)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.open;
			if (k == null) return;
			k.text = text ?? "";
			k.done = true;
		}

		public static GameObject[] AllObjects()
		{
			return objects.FindAll(go => !go.destroyed).ToArray();
		}

		// ---- inside the engine ----

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			if (type == typeof(Transform) && !ReferenceEquals(go.transform, null)) return go.transform;
			if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add " + (type == null ? "null" : type.Name) + " to " + go.name);
				return null;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (go.placeholder && (c is GUITexture || c is GUIText)) SceneStandIn.Place(go, c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !go.asset)
			{
				behaviours.Add(b);
				if (fill) SceneStandIn.Fill(b);
				if (go.activeInHierarchy) Awake(b);
			}
			return c;
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}
		internal static void AwakeCloned(MonoBehaviour b) { if (b.gameObject.activeInHierarchy) Awake(b); }

		internal static void Activated(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour)))
				if (!((MonoBehaviour)c).awoken && !go.asset) Awake((MonoBehaviour)c);
		}
		/// <summary>
		/// Deactivation only stops coroutines here; Unity would also call OnDisable on the object's
		/// enabled scripts.
		/// </summary>
		internal static void Deactivated(GameObject go) { Coroutines.StopInactive(); }

		// calls a parameterless method of that name (any visibility); an exception is logged
		internal static object Call(MonoBehaviour b, string method)
		{
			MethodInfo m = Messages.FindMethod(b.GetType(), method, false);
			if (m == null || m.GetParameters().Length != 0) return null;
			return Invoke(b, m, new object[0]);
		}
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static void ScheduleDestroy(Object obj, float at) { toDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }
		static void ApplyDestroys()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
			{
				if (d.Value > Time.now + 1E-4f) continue;
				toDestroy.Remove(d);
				if (!Object.IsDead(d.Key)) DestroyNow(d.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				Transform parent = go.transform.parent;
				if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
				// No OnDestroy is called on the scripts of a destroyed object or component here,
				// unlike Unity.
				MarkDestroyed(go);
			}
			else if (c is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (c != null)
			{
				c.destroyed = true;
				c.owner.components.Remove(c);
				if (c is MonoBehaviour b) { behaviours.Remove(b); Coroutines.StopAll(b); }
			}
			else obj.destroyed = true;
		}
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b) { behaviours.Remove(b); Coroutines.StopAll(b); }
			}
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
		}

		// a class by its name: the engine's and the game's (UnityScript's GetComponent("Name"))
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		internal static Type TypeNamed(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Type found;
			if (typesByName.TryGetValue(name, out found)) return found;
			foreach (string ns in new[] { "UnityEngine.", "UnityEngine.UI." })
			{
				found = typeof(EngineHost).Assembly.GetType(ns + name);
				if (found != null) break;
			}
			if (found == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = a.GetType(name);
					if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				}
			if (found != null) typesByName[name] = found;
			return found;
		}

		// placeholders gain any engine component asked of them
		internal static Component LazyComponent(GameObject go, Type type)
		{
			if (type.Assembly != typeof(EngineHost).Assembly || !typeof(Component).IsAssignableFrom(type)) return null;
			// The abstract Collider and Renderer are made concrete as a BoxCollider and a
			// MeshRenderer. Unity's GetComponent adds nothing and returns null when the object
			// lacks the component.
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			else if (type == typeof(Renderer)) type = typeof(MeshRenderer);
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			return AddComponent(go, type, false);
		}
	}
}
