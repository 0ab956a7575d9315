// Stand-in for Unity's built-in components (the engine can't run here): GUIText and GUITexture
// (with the screen rect and HitTest), Renderer, Rigidbody, Colliders, AudioSource, Camera (with
// ScreenPointToRay), Animator, Animation, LensFlare, TextMesh, Light, MeshFilter. Rendering, audio,
// animation and rigidbodies only keep the values that the scripts set.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public abstract class GUIElement : Behaviour
	{
		public abstract Rect GetScreenRect();
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public int leftBorder, rightBorder, topBorder, bottomBorder;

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
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public bool richText = true;
		public Color color = Color.white;

		public string text { get { return textValue; } set { textValue = value ?? ""; } }
		// never null: a blank material stands in for the font's
		public Material material
		{
			get { if (materialValue == null) materialValue = new Material((Shader)null) { name = "Font Material" }; return materialValue; }
			set { materialValue = value; }
		}

		// an estimate of the text's box: 0.6 em per character, one em per line, placed by the anchor
		public override Rect GetScreenRect()
		{
			float em = fontSize > 0 ? fontSize : 16f;
			string[] lines = textValue.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * em * 0.6f, h = lines.Length * em * lineSpacing;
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
		public Material[] materials { get { return new Material[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return new Material[] { shared }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public bool castShadows, receiveShadows;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
		public void AddForce(Vector3 force) { }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddTorque(Vector3 torque) { }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool mute, loop, playOnAwake = true;
		bool playingFlag;
		public bool isPlaying { get { return playingFlag; } }
		public void Play() { playingFlag = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playingFlag = false; }
		public void Pause() { playingFlag = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// the Camera on an active object tagged MainCamera, else the first active enabled Camera
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineHost.objects)
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if (cam == null || !cam.enabled) continue;
						if (go.tag == "MainCamera") return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}

		// a ray from the near plane through the screen point (perspective or orthographic)
		public Ray ScreenPointToRay(Vector3 position)
		{
			float vx = position.x / Screen.width * 2f - 1f, vy = position.y / Screen.height * 2f - 1f;
			Quaternion rot = transform.rotation;
			if (orthographic)
			{
				Vector3 local = new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, nearClipPlane);
				return new Ray(transform.position + rot * local, rot * Vector3.forward);
			}
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = new Vector3(vx * t * aspect, vy * t, 1f);
			return new Ray(transform.position + rot * (dir * nearClipPlane), rot * dir);
		}
		public Ray ViewportPointToRay(Vector3 position)
		{
			return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
				return new Vector3((local.x / (orthographicSize * aspect) + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = local.z == 0f ? 1E-06f : local.z;
			return new Vector3((local.x / (z * t * aspect) + 1f) / 2f, (local.y / (z * t) + 1f) / 2f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float vx = position.x * 2f - 1f, vy = position.y * 2f - 1f, z = position.z;
			Vector3 local = orthographic
				? new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, z)
				: new Vector3(vx * z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * aspect, vy * z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
	}
	public class Animation : Behaviour
	{
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
		public bool isPlaying { get { return false; } }
	}
	public sealed class LensFlare : Behaviour
	{
		public float brightness = 1f, fadeSpeed = 3f;
		public Color color = Color.white;
	}
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public float characterSize = 1f, offsetZ, lineSpacing = 1f, tabSize = 4f;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Color color = Color.white;
		public bool richText = true;
	}
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
	}
}
