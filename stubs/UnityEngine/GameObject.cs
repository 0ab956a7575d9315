// Stand-in for Unity's GameObject (the engine can't run here): a named object in the scene with a
// Transform and components, active flag, layer and tag, Find, CreatePrimitive, SendMessage and the
// Unity 4 component shortcuts. A "placeholder" (made by the scene stand-in) gains any engine
// component that is asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two of Unity's primitive types exist here; Unity also has Sphere, Capsule, Cylinder and
	/// Plane.
	/// </summary>
	public enum PrimitiveType { Cube, Quad }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool placeholder;
		internal bool gridPlaced;
		internal bool asset;
		bool activeSelfFlag = true;
		Transform transformComponent;

		public int layer;
		/// <summary>
		/// Any string can be assigned to tag here, while Unity throws when the tag is not defined
		/// in its tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			EngineHost.objects.Add(this);
			transformComponent = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get { return transformComponent; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfFlag) return false;
				Transform parent = transformComponent.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			if (value) EngineHost.Activated(this);
			else EngineHost.Deactivated(this);
		}
		internal void SetActiveQuietly(bool value) { activeSelfFlag = value; }

		// components
		public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type, true); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type type = EngineHost.TypeNamed(className);
			if (type == null) { Debug.LogError("AddComponent: no class named '" + className + "'"); return null; }
			return AddComponent(type);
		}

		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// When no live component matches, Unity returns null, but this stub passes a lookup on
			// a live placeholder to EngineHost.LazyComponent instead.
			if (placeholder && !destroyed) return EngineHost.LazyComponent(this, type);
			return null;
		}
		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}
		public Component GetComponent(string type) { return GetComponent(EngineHost.TypeNamed(type)); }
		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
		// as Unity: components of inactive objects only when includeInactive
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(transformComponent, type, includeInactive, found);
			return found.ToArray();
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in t.children) Collect(child, type, includeInactive, found);
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// messages
		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }

		// scene queries
		public static GameObject Find(string name) { return SceneStandIn.Find(name); }

		/// <summary>
		/// Unity also adds a MeshFilter and gives a quad a MeshCollider, but here each primitive
		/// gets only a MeshRenderer and a BoxCollider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}
