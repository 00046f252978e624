// Stand-in for Unity's Instantiate (UnityEngine): copies a hierarchy, remapping references into the copy; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).go;
			// Any other Object is copied with MemberwiseClone, so its reference fields stay shared
			// with the original; Unity copies such objects through serialization.
			if ((object)src == null) return original.ShallowCopy();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform) continue;
				CopyFields(from, (Component)pair.Value, map);
			}
			root.tr.localScl = src.tr.localScl;
			root.tr.localPos = placed ? position : src.tr.position;
			root.tr.localRot = placed ? rotation : src.tr.rotation;
			Runtime.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeField = src.activeField;
			map[src] = go;
			for (int i = 0; i < src.components.Count; i++)
			{
				Component c = src.components[i];
				if (c.destroyed) continue;
				if (c is Transform)
				{
					if (c is RectTransform) go.AddComponent(typeof(RectTransform));
					go.tr.CopyLocal((Transform)c);
					map[c] = go.tr;
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				Runtime.Added(n);
				map[c] = n;
			}
			if (parent != null) { go.tr.parentT = parent; parent.children.Add(go.tr); }
			foreach (Transform k in src.tr.children.ToArray())
				if (!k.destroyed) CloneTree(k.go, go.tr, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool game = IsGameType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (game && !Serialized(f)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (to is Renderer) ((Renderer)to).isVisible = false;
		}

		static bool IsGameType(Type t) { return t.Assembly.GetName().Name == "Assembly-CSharp"; }

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) return false;
			Type t = f.FieldType;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(Hashtable)) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>)) return false;
			return true;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Remap(e, map));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) dict[Remap(e.Key, map)] = Remap(e.Value, map);
				return dict;
			}
			if (t.IsClass && t.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
					foreach (FieldInfo f in k.GetFields(Fields))
						if (!f.IsStatic) f.SetValue(copy, Remap(f.GetValue(v), map));
				return copy;
			}
			// An instance of a game-defined class held in a serialized field ends up here and is
			// shared with the original rather than copied; Unity gives the clone its own copy of a
			// [Serializable] class.
			return v;
		}

		internal static void InitSerialized(Component c)
		{
			for (Type t = c.GetType(); t != null && IsGameType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsStatic || f.IsLiteral || !Serialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}
	}
}
