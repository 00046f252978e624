// Stand-in for Unity's Transform and Space (UnityEngine); not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		/// <summary>
		/// Scales multiply axis by axis and ignore rotation, so a child turned 90 degrees under a
		/// parent scaled (2, 1, 1) still reads (2, 1, 1); Unity's lossyScale takes the rotation
		/// into account.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p != null && p.destroyed) p = null;
			if (p == parentT) return;
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this) { Debug.LogError("Can't make " + name + " a child of its own child."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				if (p == null) localScl = ws;
				else
				{
					Vector3 ps = p.lossyScale;
					localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				}
			}
			Runtime.Refresh(go);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		internal void CopyLocal(Transform t)
		{
			localPos = t.localPos;
			localRot = t.localRot;
			localScl = t.localScl;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		public void Rotate(Vector3 eulers) { Rotate(Quaternion.Euler(eulers), Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { Rotate(Quaternion.AngleAxis(angle, axis), relativeTo); }

		void Rotate(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
	}
}
