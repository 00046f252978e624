// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer (UnityEngine); not Unity's code. They hold state; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public bool isVisible { get; internal set; }

		// As in Unity, the first read gives this renderer its own copy, so changing it leaves other renderers alone.
		public Material material
		{
			get
			{
				if (mat == null || mat.owner != this)
				{
					mat = mat == null ? new Material(Shader.Find("Standard")) : new Material(mat) { name = mat.name + " (Instance)" };
					mat.owner = this;
				}
				return mat;
			}
			set
			{
				mat = value;
				if (value != null) value.owner = this;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }
}
