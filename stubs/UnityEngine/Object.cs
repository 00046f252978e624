// Stand-in for Unity's Object (UnityEngine); not Unity's code.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		protected Object() { }

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objectName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.objectName = objectName + "(Clone)"; return o; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Runtime.Destroy(obj, t); }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).go;
			if ((object)go == null) return;
			go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			System.Collections.Generic.List<Object> found = new System.Collections.Generic.List<Object>();
			foreach (GameObject go in Runtime.objects)
			{
				// Inactive GameObjects and their components are included, since only destroyed and
				// live are checked; Unity's FindObjectsOfType leaves inactive objects out.
				if (go.destroyed || !go.live) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}
}
