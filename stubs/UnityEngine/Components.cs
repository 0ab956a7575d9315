// Stand-in for Unity's built-in components (the engine can't run here): GUIText and GUITexture
// (with the screen rect and HitTest), Renderer, Rigidbody, Colliders, AudioSource, Camera (with
// ScreenPointToRay), Animator, LensFlare, TextMesh. Rendering, audio, animation and rigidbodies
// only keep the values that the scripts set.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }
	public enum RenderingPath { VertexLit = 0, Forward = 1 }

	public abstract class GUIElement : Behaviour
	{
		public abstract Rect GetScreenRect();
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// (pos.x * width + inset.x, pos.y * height + inset.y, inset.width, inset.height)
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public sealed class GUIText : GUIElement
	{
		string textValue = "";
		Material materialValue;
		public Font font;
		public int fontSize;
		public TextAnchor anchor;
		public Vector2 pixelOffset;

		public string text { get { return textValue; } set { textValue = value ?? ""; } }
		// never null: a blank material stands in for the font's
		public Material material
		{
			get { if (materialValue == null) materialValue = new Material((Shader)null) { name = "Font Material" }; return materialValue; }
		}

		// an estimate of the text's box: 0.6 em per character, one em per line, placed by the anchor
		public override Rect GetScreenRect()
		{
			float em = fontSize > 0 ? fontSize : 16f;
			string[] lines = textValue.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * em * 0.6f, h = lines.Length * em;
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			int a = (int)anchor;
			x -= (a % 3) * w / 2f;
			y -= (2 - a / 3) * h / 2f;
			return new Rect(x, y, w, h);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool instanced;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		// as Unity: reading material gives this renderer its own copy of the shared material
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared == null ? new Material((Shader)null) : new Material(shared);
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.Forward;


		// a perspective ray from the near plane through the screen point
		public Ray ScreenPointToRay(Vector3 position)
		{
			float vx = position.x / Screen.width * 2f - 1f, vy = position.y / Screen.height * 2f - 1f;
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			Vector3 dir = new Vector3(vx * t * aspect, vy * t, 1f);
			Quaternion rot = transform.rotation;
			return new Ray(transform.position + rot * (dir * nearClipPlane), rot * dir);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public void SetBool(string name, bool value) { }
	}
	public sealed class LensFlare : Behaviour
	{
		public Color color = Color.white;
	}
	public class TextMesh : Component
	{
		public Font font;
		public TextAnchor anchor;
	}
}
