// Stand-in for Unity's 2D colliders and Collision2D (UnityEngine); not Unity's code. Every shape is tested as its axis-aligned box.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
				{
					Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual void GetBounds(out Vector2 lo, out Vector2 hi) { Box(new Vector2(1f, 1f), out lo, out hi); }

		internal void Box(Vector2 size, out Vector2 lo, out Vector2 hi)
		{
			float hx = size.x * 0.5f, hy = size.y * 0.5f;
			Vector2[] corners = { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
			Points(corners, out lo, out hi);
		}

		internal void Points(Vector2[] pts, out Vector2 lo, out Vector2 hi)
		{
			lo = new Vector2(float.MaxValue, float.MaxValue);
			hi = new Vector2(float.MinValue, float.MinValue);
			Vector2 o = offset;
			if (pts == null || pts.Length == 0) pts = new Vector2[] { Vector2.zero };
			foreach (Vector2 p in pts)
			{
				Vector3 w = transform.TransformPoint(new Vector3(p.x + o.x, p.y + o.y, 0f));
				lo = new Vector2(System.Math.Min(lo.x, w.x), System.Math.Min(lo.y, w.y));
				hi = new Vector2(System.Math.Max(hi.x, w.x), System.Math.Max(hi.y, w.y));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override void GetBounds(out Vector2 lo, out Vector2 hi) { Box(size, out lo, out hi); }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		/// <summary>
		/// The box is the square around the circle, so its corners can touch colliders that the
		/// circle itself would miss.
		/// </summary>
		internal override void GetBounds(out Vector2 lo, out Vector2 hi)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
			Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
			lo = new Vector2(c.x - r, c.y - r);
			hi = new Vector2(c.x + r, c.y + r);
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		internal override void GetBounds(out Vector2 lo, out Vector2 hi) { Points(points, out lo, out hi); }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other, Rigidbody2D otherBody)
		{
			collider = other;
			rigidbody = otherBody;
		}

		public Collider2D collider { get; private set; }
		public Rigidbody2D rigidbody { get; private set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}
}
