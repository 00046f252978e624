// Stand-in for Unity's Physics2D and RaycastHit2D (UnityEngine); not Unity's code. Boxes only: overlap, push-out, contact messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Vector2 point { get; internal set; }
		public Collider2D collider { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		const float Skin = 0.01f;

		struct Pair : IEquatable<Pair>
		{
			public Collider2D a, b;
			public bool trigger;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) && trigger == o.trigger; }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 7919 + RuntimeHelpers.GetHashCode(b) * 31 + (trigger ? 1 : 0); }
		}

		static List<Pair> contacts = new List<Pair>();
		static readonly bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		internal static void Reset()
		{
			contacts.Clear();
			Array.Clear(ignored, 0, ignored.Length);
			gravity = new Vector2(0f, -9.81f);
		}

		static List<Collider2D> Colliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Runtime.Live<Collider2D>())
				if (c.enabledField) list.Add(c);
			return list;
		}

		static bool InMask(Collider2D c, int layerMask) { return ((1 << c.go.layer) & layerMask) != 0; }

		// How far two boxes overlap along x and along y (negative: the gap between them).
		static Vector2 Overlap(Vector2 loA, Vector2 hiA, Vector2 loB, Vector2 hiB)
		{
			return new Vector2(Math.Min(hiA.x, hiB.x) - Math.Max(loA.x, loB.x), Math.Min(hiA.y, hiB.y) - Math.Max(loA.y, loB.y));
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Runtime.Live<Rigidbody2D>()) rb.Integrate(dt);

			List<Collider2D> cols = Colliders();
			int n = cols.Count;
			Rigidbody2D[] owner = new Rigidbody2D[n];
			Vector2[] lo = new Vector2[n], hi = new Vector2[n];
			for (int i = 0; i < n; i++)
			{
				owner[i] = cols[i].attachedRigidbody;
				cols[i].GetBounds(out lo[i], out hi[i]);
			}
			List<Pair> now = new List<Pair>();
			List<(int i, int j, float depth)> solid = new List<(int i, int j, float depth)>();
			for (int i = 0; i < n; i++)
			{
				if (owner[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (owner[j] != null && j < i) || ReferenceEquals(owner[i], owner[j])) continue;
					Collider2D a = cols[i], b = cols[j];
					if (ignored[a.go.layer & 31, b.go.layer & 31]) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && owner[i].isKinematic && (owner[j] == null || owner[j].isKinematic)) continue;
					Vector2 o = Overlap(lo[i], hi[i], lo[j], hi[j]);
					if (trigger)
					{
						if (o.x > 0f && o.y > 0f) now.Add(new Pair { a = a, b = b, trigger = true });
						continue;
					}
					if (o.x <= -Skin || o.y <= -Skin) continue;
					now.Add(new Pair { a = a, b = b });
					if (o.x > 0f && o.y > 0f) solid.Add((i, j, o.x * o.y));
				}
			}
			solid.Sort((x, y) => y.depth.CompareTo(x.depth));
			foreach (var (i, j, _) in solid)
			{
				bool da = !owner[i].isKinematic, db = owner[j] != null && !owner[j].isKinematic;
				cols[i].GetBounds(out lo[i], out hi[i]);
				cols[j].GetBounds(out lo[j], out hi[j]);
				Vector2 o = Overlap(lo[i], hi[i], lo[j], hi[j]);
				if (o.x > 0f && o.y > 0f) Separate(owner[i], da, owner[j], db, lo[i], hi[i], lo[j], hi[j], o.x, o.y);
			}
			List<Pair> before = contacts;
			contacts = now;
			HashSet<Pair> old = new HashSet<Pair>(before);
			HashSet<Pair> cur = new HashSet<Pair>(now);
			foreach (Pair p in now) Notify(p, old.Contains(p) ? "Stay2D" : "Enter2D");
			foreach (Pair p in before) if (!cur.Contains(p)) Notify(p, "Exit2D");
		}

		static void Separate(Rigidbody2D ra, bool da, Rigidbody2D rb, bool db, Vector2 loA, Vector2 hiA, Vector2 loB, Vector2 hiB, float ox, float oy)
		{
			bool alongX = ox < oy;
			float sign = alongX ? ((loA.x + hiA.x) < (loB.x + hiB.x) ? -1f : 1f) : ((loA.y + hiA.y) < (loB.y + hiB.y) ? -1f : 1f);
			float depth = alongX ? ox : oy;
			// Two dynamic bodies each move half the depth whatever their masses; Unity's solver
			// weighs the push by mass.
			float shareA = da && db ? 0.5f : (da ? 1f : 0f);
			if (da) Push(ra, alongX, sign, depth * shareA);
			if (db) Push(rb, alongX, -sign, depth * (1f - shareA));
		}

		static void Push(Rigidbody2D body, bool alongX, float sign, float amount)
		{
			Vector3 d = alongX ? new Vector3(sign * amount, 0f, 0f) : new Vector3(0f, sign * amount, 0f);
			body.transform.position = body.transform.position + d;
			Vector2 v = body.velocity;
			// Velocity into the contact is set to zero and the rest is kept, with no friction or
			// bounce such as Unity's physics materials would give.
			if (alongX && v.x * sign < 0f) v.x = 0f;
			if (!alongX && v.y * sign < 0f) v.y = 0f;
			body.velocity = v;
		}

		static void Notify(Pair p, string phase)
		{
			string message = (p.trigger ? "OnTrigger" : "OnCollision") + phase;
			Deliver(p.a, p.b, message, p.trigger);
			Deliver(p.b, p.a, message, p.trigger);
		}

		static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
		{
			if (self.destroyed || other.destroyed) return;
			GameObject go = self.go;
			Rigidbody2D own = self.attachedRigidbody;
			object arg = trigger ? (object)other : new Collision2D(other, other.attachedRigidbody);
			Runtime.Send(go, message, arg, true);
			if (own != null && own.go != go) Runtime.Send(own.go, message, arg, true);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				Vector2 lo, hi;
				c.GetBounds(out lo, out hi);
				float dx = point.x - Mathf.Clamp(point.x, lo.x, hi.x), dy = point.y - Mathf.Clamp(point.y, lo.y, hi.y);
				if (dx * dx + dy * dy <= radius * radius) return c;
			}
			return null;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				Vector2 lo, hi;
				c.GetBounds(out lo, out hi);
				float t;
				if (!Slab(origin, dir, lo, hi, out t) || t > distance || t >= bestT) continue;
				bestT = t;
				best = new RaycastHit2D { collider = c, point = origin + dir * t };
			}
			return best;
		}

		// Where the ray o + d*t (t >= 0) enters the box, by the slab method.
		static bool Slab(Vector2 o, Vector2 d, Vector2 lo, Vector2 hi, out float t)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			t = 0f;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = o[axis], da = d[axis], l = lo[axis], h = hi[axis];
				if (Math.Abs(da) < 1e-8f)
				{
					if (oa < l || oa > h) return false;
					continue;
				}
				float t1 = (l - oa) / da, t2 = (h - oa) / da;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}
}
