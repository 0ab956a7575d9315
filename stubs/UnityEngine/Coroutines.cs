// Stand-in for Unity's coroutine scheduler and SendMessage (the engine can't run here). A coroutine
// runs at once up to its first yield; `null` waits a frame, WaitForSeconds waits game time, a yielded
// IEnumerator is started and waited for, as is a yielded Coroutine, and a WWW until it is done. An
// exception ends the coroutine and is logged. Coroutines of an inactive object end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool finished;
		internal int resumeFrame;
		internal float resumeTime = float.NegativeInfinity;
		internal Coroutine waitingOn;
		internal WWW waitingFor;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal bool Ready
		{
			get
			{
				if (waitingOn != null) return waitingOn.finished;
				if (waitingFor != null) return waitingFor.isDone;
				return Time.frame >= resumeFrame && Time.now >= resumeTime - 1E-4f;
			}
		}

		internal void Finish()
		{
			if (finished) return;
			finished = true;
			Coroutines.all.Remove(this);
		}

		internal void Step()
		{
			while (!finished)
			{
				if (Object.IsDead(owner) || !owner.gameObject.activeInHierarchy) { Finish(); return; }
				waitingOn = null; waitingFor = null; resumeTime = float.NegativeInfinity; resumeFrame = Time.frame + 1;
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (finished) return;
				if (!more) { Complete(); return; }
				object y = routine.Current;
				if (y is WaitForSeconds w) { resumeTime = Time.now + w.seconds; return; }
				if (y is Coroutine c) { if (c.finished) continue; Wait(c); return; }
				if (y is IEnumerator nested)
				{
					Coroutine child = Coroutines.Start(owner, nested, null);
					if (child == null || child.finished) continue;
					Wait(child); return;
				}
				if (y is WWW www) { if (!www.isDone) waitingFor = www; return; }
				// Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included,
				// resumes on the next frame here; Unity resumes the first at the end of the
				// current frame and the second at the next physics step.
				return;
			}
		}
		void Wait(Coroutine c) { waitingOn = c; c.waiters.Add(this); }

		// a coroutine that ran to its end lets the ones waiting for it go on at once
		void Complete()
		{
			Finish();
			foreach (Coroutine w in waiters.ToArray())
				if (w.waitingOn == this && !w.finished) w.Step();
			waiters.Clear();
		}
	}

	static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
			if (Object.IsDead(owner) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (Object.IsDead(owner) ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			all.Add(c);
			c.Step();
			return c;
		}

		internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo m = Messages.FindMethod(owner.GetType(), methodName, hasValue);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object result = EngineHost.Invoke(owner, m, Messages.Arguments(m, value));
			IEnumerator routine = result as IEnumerator;
			return routine == null ? null : Start(owner, routine, methodName);
		}

		internal static void StopByName(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in all.ToArray()) if (c.owner == owner && c.methodName == methodName) c.Finish();
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in all.ToArray()) if (ReferenceEquals(c.owner, owner)) c.Finish();
		}
		internal static void StopInactive()
		{
			foreach (Coroutine c in all.ToArray())
				if (Object.IsDead(c.owner) || !c.owner.gameObject.activeInHierarchy) c.Finish();
		}

		internal static void RunFrame()
		{
			foreach (Coroutine c in all.ToArray())
				if (!c.finished && c.Ready) c.Step();
		}
	}

	static class Messages
	{
		static readonly Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();

		// the instance method of that name with 0 or 1 parameter (any visibility, the most derived;
		// with a value the 1-parameter one is preferred)
		internal static MethodInfo FindMethod(Type type, string name, bool hasValue)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + hasValue;
			MethodInfo best;
			if (found.TryGetValue(key, out best)) return best;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
			{
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (hasValue ? 1 : 0)) { best = m; break; }
					if (n <= 1 && other == null) other = m;
				}
				if (best == null) best = other;
			}
			found[key] = best;
			return best;
		}

		internal static object[] Arguments(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			return ps.Length == 0 ? new object[0] : new[] { ConvertTo(value, ps[0].ParameterType) };
		}

		internal static object ConvertTo(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			return value;
		}

		internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			int receivers = 0;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), methodName, hasValue);
				if (m == null) continue;
				receivers++;
				object[] args;
				try { args = Arguments(m, value); }
				catch (Exception e) { Debug.LogException(e); continue; }
				object result = EngineHost.Invoke(b, m, args);
				if (result is IEnumerator routine) Coroutines.Start(b, routine, null);
			}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
