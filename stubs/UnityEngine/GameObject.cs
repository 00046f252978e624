// Stand-in for Unity's GameObject (UnityEngine); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeField = true;
		internal bool live;
		internal bool prefabRoot;
		internal bool keep;

		public GameObject(string name) : this(name, false)
		{
			live = true;
		}

		internal GameObject(string name, bool notLive)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Runtime.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeField; } }
		public bool activeInHierarchy { get { return activeField && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			activeField = value;
			Runtime.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform)) return tr as RectTransform ?? ReplaceTransform();
			foreach (RequireComponent a in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in a.types) Require(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			Cloner.InitSerialized(c);
			components.Add(c);
			Runtime.Added(c);
			return c;
		}

		void Require(Type t)
		{
			if (t != null && GetComponent(t) == null) AddComponent(t);
		}

		RectTransform ReplaceTransform()
		{
			Transform old = tr;
			RectTransform rt = new RectTransform();
			rt.go = this;
			rt.CopyLocal(old);
			rt.parentT = old.parentT;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			rt.children.AddRange(old.children);
			foreach (Transform ch in rt.children) ch.parentT = rt;
			old.children.Clear();
			old.parentT = null;
			old.destroyed = true;
			components[components.IndexOf(old)] = rt;
			tr = rt;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			for (int i = 0; i < tr.children.Count; i++)
			{
				T found = tr.children[i].go.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			for (int i = 0; i < tr.children.Count; i++) tr.children[i].go.CollectInChildren(list, includeInactive);
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			if (!Runtime.Send(this, methodName, value, hasArg) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Runtime.objects)
			{
				// Inactive objects can match, since only destroyed and live are checked; Unity's
				// GameObject.Find returns active GameObjects only.
				if (go.destroyed || !go.live || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.tr;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentT;
					ok = t != null && t.go.name == parts[i];
				}
				if (ok && (!rooted || t.parentT == null)) return go;
			}
			return null;
		}
	}
}
