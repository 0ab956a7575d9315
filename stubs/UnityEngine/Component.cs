// Stand-in for Unity's Component, Behaviour and MonoBehaviour (the engine can't run here): the
// owner GameObject, the Unity 4 shortcuts, GetComponent, SendMessage, the enabled flag and the
// coroutines of a script (by object and by method name).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		/// <summary>
		/// Unlike Unity, which throws a MissingReferenceException when a destroyed component is
		/// used, this stub still returns the owner after the component is destroyed.
		/// </summary>
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Camera camera { get { return owner.camera; } }
		public GUIText guiText { get { return owner.guiText; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal bool awoken;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return Coroutines.StartByName(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Coroutines.StartByName(this, methodName, value, true); }
		public void StopCoroutine(string methodName) { Coroutines.StopByName(this, methodName); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }
	}
}
