// Stand-in for Unity's assets (the engine can't run here): AudioClip, Material, Shader, Texture,
// Texture2D, Font, Mesh. No file is loaded; they only keep the values that the scripts set.

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public int renderQueue = -1;
		readonly System.Collections.Generic.Dictionary<string, object> properties = new System.Collections.Generic.Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; if (shader != null) name = shader.name; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
			foreach (var p in source.properties) properties[p.Key] = p.Value;
		}
		// Unity 4 compiles a material from shader source text; here the shader is named after the text
		public Material(string contents) { shader = new Shader { name = contents }; }

		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; else properties[propertyName] = value; }
		public Color GetColor(string propertyName) { return propertyName == "_Color" ? color : (properties.TryGetValue(propertyName, out object v) ? (Color)v : Color.clear); }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (float)v : 0f; }
		public void SetTexture(string propertyName, Texture value) { if (propertyName == "_MainTex") mainTexture = value; else properties[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return propertyName == "_MainTex" ? mainTexture : (properties.TryGetValue(propertyName, out object v) ? (Texture)v : null); }
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex" || properties.ContainsKey(propertyName); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 16;
		public virtual int height { get; set; } = 16;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D() { }
	}
	public class Font : Object
	{
		public Material material;
	}
	public class Mesh : Object { }
}
