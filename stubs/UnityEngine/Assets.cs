// Stand-in for Unity's assets Sprite, AudioClip, Texture(2D), TextAsset, Shader, Material (UnityEngine); not Unity's code: named blanks.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
		public float length { get; set; } = 1f;
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		public Texture2D(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; name = ""; }
		public string text { get; private set; }
		public override string ToString() { return text; }
	}

	public class Shader : Object
	{
		Shader(string name) { this.name = name; }
		/// <summary>
		/// Any name yields a new blank shader here; Unity's Shader.Find returns null when no shader
		/// has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader(name); }
	}

	public class Material : Object
	{
		internal Renderer owner;

		public Material(Shader shader) { name = ""; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}
}
