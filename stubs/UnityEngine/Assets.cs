// Stand-in for Unity's assets (the engine can't run here): AudioClip, Material, Shader, Texture,
// Texture2D, Font. No file is loaded; they only keep the values that the scripts set.

namespace UnityEngine
{
	public class AudioClip : Object { }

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
		public int renderQueue = -1;

		public Material(Shader shader) { this.shader = shader; if (shader != null) name = shader.name; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color;
			mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; renderQueue = source.renderQueue;
		}
		// Unity 4 compiles a material from shader source text; here the shader is named after the text
		public Material(string contents) { shader = new Shader { name = contents }; }

		public void SetFloat(string propertyName, float value) { }
	}

	// a blank texture of 64 x 64 pixels
	public class Texture : Object
	{
		public int width { get { return 64; } }
	}
	public class Texture2D : Texture { }
	public class Font : Object
	{
		public Material material;
	}
}
