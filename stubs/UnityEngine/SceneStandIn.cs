// Stand-in for the Unity scene file (the engine can't run here; no scene files are written): blank
// placeholders made on demand. Adding a script fills its null public engine-typed fields (instance
// and static; arrays get 6, as do arrays left over from before an EngineHost.Reset) with placeholders
// named after the field; GUI elements hang under the root "GUI": a field XMenu is the menu "X"
// directly under GUI, and other elements go under the GUI object whose name is the longest proper
// prefix of theirs. GameObject.Find / Transform.Find make a placeholder for an unknown name.
// Placeholder GUITextures/GUITexts get distinct screen spots (a texture's by its pixel inset).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class SceneStandIn
	{
		const int GridColumns = 40, GridRows = 26;
		static int placed;

		internal static void Reset() { placed = 0; }

		internal static GameObject Placeholder(string name, Transform parent)
		{
			GameObject go = new GameObject(name) { placeholder = true };
			if (!ReferenceEquals(parent, null))
			{
				go.transform.SetParent(parent, false);
				if (parent.root.gameObject.asset) { EngineHost.objects.Remove(go); go.asset = true; }
			}
			return go;
		}

		// a placeholder prefab: outside the scene until instantiated
		internal static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name) { placeholder = true, asset = true };
			EngineHost.objects.Remove(go);
			return go;
		}

		internal static Object Asset(Type type, string name)
		{
			Object o = type == typeof(Material) ? new Material((Shader)null) : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// each placeholder GUI element gets its own spot on a 40 x 26 grid: a text at that viewport point; a
		// texture (16 px) at the screen's centre, moved to its spot by its pixel inset
		internal static void Place(GameObject go, Component c)
		{
			if (!go.gridPlaced)
			{
				go.gridPlaced = true;
				int n = placed++;
				int col = n % GridColumns, row = (n / GridColumns) % GridRows;
				go.transform.position = new Vector3((col + 0.5f) / GridColumns, (row + 0.5f) / GridRows, 0f);
			}
			if (c is GUITexture t)
			{
				Vector3 p = go.transform.position;
				go.transform.position = new Vector3(0.5f, 0.5f, p.z);
				t.pixelInset = new Rect((p.x - 0.5f) * Screen.width - 8f, (p.y - 0.5f) * Screen.height - 8f, 16f, 16f);
			}
		}

		static GameObject Root(string name)
		{
			foreach (GameObject go in EngineHost.objects)
				if (!go.destroyed && go.name == name && ReferenceEquals(go.transform.parent, null)) return go;
			return null;
		}
		internal static GameObject GuiRoot()
		{
			return Root("GUI") ?? Placeholder("GUI", null);
		}

		// the object under GUI (any depth) whose name is the longest proper prefix of name
		static Transform Container(string name)
		{
			GameObject gui = Root("GUI");
			if (gui == null) return null;
			Transform best = null;
			Search(gui.transform, name, ref best);
			return best;
		}
		static void Search(Transform t, string name, ref Transform best)
		{
			foreach (Transform child in t.children)
			{
				string n = child.gameObject.name;
				if (n.Length > 0 && n.Length < name.Length && name.StartsWith(n, StringComparison.Ordinal)
					&& (best == null || n.Length > best.gameObject.name.Length)) best = child;
				Search(child, name, ref best);
			}
		}

		static GameObject ChildNamed(Transform parent, string name)
		{
			if (ReferenceEquals(parent, null)) return Root(name);
			foreach (Transform child in parent.children) if (!child.gameObject.destroyed && child.gameObject.name == name) return child.gameObject;
			return null;
		}

		// GameObject.Find: by name (active or not) or path; an unknown name becomes a placeholder
		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject first = Root(parts[0]) ?? Find(parts[0]);
				return parts.Length == 1 ? first : FindUnder(first.transform, parts[1]).gameObject;
			}
			foreach (GameObject go in EngineHost.objects) if (!go.destroyed && go.name == name) return go;
			return Placeholder(name, Container(name));
		}

		// Transform.Find: a child along the path; a missing step becomes a placeholder child
		internal static Transform FindUnder(Transform t, string path)
		{
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				GameObject child = ChildNamed(t, part);
				t = (child ?? Placeholder(part, t)).transform;
			}
			return t;
		}

		// ---- filling a script's fields ----

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(SceneStandIn).Assembly && typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
				&& t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}
		static bool IsGuiElement(Type t)
		{
			return t == typeof(GUITexture) || t == typeof(GUIText) || t == typeof(UI.Text) || t == typeof(UI.Button);
		}
		static bool IsObjectLike(Type t) { return t == typeof(GameObject) || t == typeof(Transform); }

		internal static void Fill(MonoBehaviour script)
		{
			if (script.GetType().Assembly == typeof(SceneStandIn).Assembly) return;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					if (IsEngineType(ft)) fields.Add(f);
				}
			// GameObjects first (menus, then shorter names), so that containers exist first
			List<FieldInfo> ordered = new List<FieldInfo>();
			List<FieldInfo> objectFields = fields.FindAll(f => IsObjectLike(f.FieldType));
			ordered.AddRange(objectFields.FindAll(f => MenuName(f) != null));
			List<FieldInfo> rest = objectFields.FindAll(f => MenuName(f) == null);
			rest.Sort((a, b) => a.Name.Length != b.Name.Length ? a.Name.Length - b.Name.Length : string.CompareOrdinal(a.Name, b.Name));
			ordered.AddRange(rest);
			ordered.AddRange(fields.FindAll(f => f.FieldType.IsArray && IsObjectLike(f.FieldType.GetElementType())));
			foreach (FieldInfo f in fields) if (!ordered.Contains(f)) ordered.Add(f);

			foreach (FieldInfo f in ordered)
			{
				object target = f.IsStatic ? null : script;
				object value = f.GetValue(target);
				if (f.FieldType.IsArray)
				{
					if (value != null && !AllDestroyed((Array)value)) continue;
					Type et = f.FieldType.GetElementType();
					Array array = Array.CreateInstance(et, 6);
					for (int i = 0; i < 6; i++) array.SetValue(Make(et, f.Name + i), i);
					f.SetValue(target, array);
				}
				else if (Object.IsDead(value as Object))
				{
					string menu = MenuName(f);
					f.SetValue(target, menu != null ? MenuObject(menu) : Make(f.FieldType, f.Name));
				}
			}
		}

		// an array left from an earlier scene (EngineHost.Reset): every element destroyed
		static bool AllDestroyed(Array array)
		{
			if (array.Length == 0) return false;
			foreach (object e in array) if (!(e is Object o) || !o.destroyed) return false;
			return true;
		}

		static string MenuName(FieldInfo f)
		{
			return f.FieldType == typeof(GameObject) && f.Name.Length > 4 && f.Name.EndsWith("Menu", StringComparison.Ordinal)
				? f.Name.Substring(0, f.Name.Length - 4) : null;
		}
		static GameObject MenuObject(string menu)
		{
			Transform gui = GuiRoot().transform;
			return ChildNamed(gui, menu) ?? Placeholder(menu, gui);
		}

		// a placeholder (or the existing object of that name at its place) of an engine type
		static Object Make(Type type, string name)
		{
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Asset(type, name);
			Transform parent;
			if (IsGuiElement(type)) parent = Container(name) ?? GuiRoot().transform;
			else if (IsObjectLike(type)) parent = Container(name);
			else parent = null;
			GameObject go = ChildNamed(parent, name);
			if (type == typeof(GameObject)) return go ?? Placeholder(name, parent);
			Component c = go == null ? null : go.GetComponent(type);
			if (c == null) c = Placeholder(name, parent).GetComponent(type);
			return c;
		}
	}
}
