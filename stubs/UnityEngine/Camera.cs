// Stand-in for Unity's Camera (UnityEngine); not Unity's code. Every view is orthographic over Screen's size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float depth { get; set; }
		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera cam in Runtime.Live<Camera>())
					if (cam.enabledField && cam.go.tag == "MainCamera") return cam;
				return null;
			}
		}

		/// <summary>
		/// The projection is always orthographic, even when orthographic is false; Unity uses a
		/// perspective projection in that case.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 rel = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographicSize, w = h * aspect;
			return new Vector3((rel.x / w + 1f) * 0.5f * Screen.width, (rel.y / h + 1f) * 0.5f * Screen.height, rel.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 rel = new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * rel;
		}

		internal static void UpdateVisibility()
		{
			Camera cam = main;
			float minX = 0f, maxX = 0f, minY = 0f, maxY = 0f;
			if (cam != null)
			{
				Vector3 c = cam.transform.position;
				float h = cam.orthographicSize, w = h * cam.aspect;
				minX = c.x - w; maxX = c.x + w; minY = c.y - h; maxY = c.y + h;
			}
			foreach (GameObject go in Runtime.objects.ToArray())
			{
				if (go.destroyed || go.GetComponent<Renderer>() == null) continue;
				foreach (Component comp in go.components.ToArray())
				{
					Renderer r = comp as Renderer;
					if (r == null || r.destroyed) continue;
					bool vis = false;
					if (cam != null && go.live && r.enabled)
					{
						Vector2 lo, hi;
						Bounds(go, out lo, out hi);
						vis = lo.x <= maxX && hi.x >= minX && lo.y <= maxY && hi.y >= minY;
					}
					if (vis == r.isVisible) continue;
					r.isVisible = vis;
					Runtime.Send(go, vis ? "OnBecameVisible" : "OnBecameInvisible", null, false);
				}
			}
		}

		/// <summary>
		/// Bounds come from the object's position and lossy scale, widened by its 2D collider,
		/// rather than from what the renderer draws as in Unity.
		/// </summary>
		static void Bounds(GameObject go, out Vector2 lo, out Vector2 hi)
		{
			Vector3 p = go.tr.position, s = go.tr.lossyScale;
			float hx = System.Math.Abs(s.x) * 0.5f, hy = System.Math.Abs(s.y) * 0.5f;
			lo = new Vector2(p.x - hx, p.y - hy);
			hi = new Vector2(p.x + hx, p.y + hy);
			Collider2D col = go.GetComponent<Collider2D>();
			if (col != null)
			{
				Vector2 clo, chi;
				col.GetBounds(out clo, out chi);
				lo = Vector2.Min(lo, clo);
				hi = Vector2.Max(hi, chi);
			}
		}
	}
}
