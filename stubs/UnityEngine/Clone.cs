// Stand-in for Unity's Instantiate (the engine can't run here): a deep copy of a GameObject with its
// children and components (engine components copied whole, scripts' public fields copied shallowly,
// references inside the copied hierarchy pointing at the copy), then Awake on the copied scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Clone
	{
		internal static Object Of(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.id = Object.nextId++;
				copy.name = original.name + "(Clone)";
				if (copy is Material m && original is Material src) return new Material(src) { name = copy.name };
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<GameObject, GameObject>> pairs = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject result = CopyTree(source, null, map, pairs);
			result.name = source.name + "(Clone)";
			result.transform.position = position ?? source.transform.position;
			result.transform.rotation = rotation ?? source.transform.rotation;

			List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
			foreach (KeyValuePair<GameObject, GameObject> p in pairs)
				foreach (Component c in p.Key.components.ToArray())
				{
					if (c is Transform || c.destroyed) continue;
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.owner = p.Value;
					p.Value.components.Add(copy);
					map[c] = copy;
					comps.Add(new KeyValuePair<Component, Component>(c, copy));
				}
			foreach (KeyValuePair<Component, Component> p in comps) CopyFields(p.Key, p.Value, map);
			foreach (KeyValuePair<Component, Component> p in comps)
				if (p.Value is MonoBehaviour b) { EngineHost.behaviours.Add(b); EngineHost.AwakeCloned(b); }
			return comp == null ? (Object)result : (Object)map[comp];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
		{
			GameObject go = new GameObject(src.name) { placeholder = src.placeholder, gridPlaced = src.gridPlaced, layer = src.layer, tag = src.tag };
			go.SetActiveQuietly(src.activeSelf);
			if (!ReferenceEquals(parent, null)) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(new KeyValuePair<GameObject, GameObject>(src, go));
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.gameObject.destroyed) CopyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool script = from is MonoBehaviour && from.GetType().Assembly != typeof(Clone).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				bool engineBase = t == typeof(MonoBehaviour) || t == typeof(Behaviour);
				BindingFlags flags = BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | ((script && !engineBase) ? 0 : BindingFlags.NonPublic);
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || (t == typeof(MonoBehaviour))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					object e = copy.GetValue(i);
					if (e != null && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
				}
				return copy;
			}
			// Only arrays of Objects are copied and remapped; a List of GameObjects stays the same
			// instance as the original's and keeps pointing into the original hierarchy, whereas
			// Unity serializes such lists into the copy and remaps their references.
			return value;
		}
	}
}
