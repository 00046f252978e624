// Stand-in for Unity's domain reload at play start (UnityEngine): the game scripts' static fields go back to their first values; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Statics
	{
		static List<KeyValuePair<FieldInfo, object>> first;

		internal static void Restore()
		{
			if (first == null) Capture();
			foreach (KeyValuePair<FieldInfo, object> f in first) f.Key.SetValue(null, Copy(f.Value));
		}

		static void Capture()
		{
			first = new List<KeyValuePair<FieldInfo, object>>();
			Assembly game;
			try { game = Assembly.Load("Assembly-CSharp"); }
			catch (Exception) { return; }
			Type[] types;
			try { types = game.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; }
			foreach (Type t in types)
			{
				if (t == null || t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) first.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}

		static object Copy(object v)
		{
			if (v is Array) return ((Array)v).Clone();
			// Other objects come back as the same instance, keeping any changes made to them,
			// whereas Unity's domain reload builds fresh ones.
			if (!(v is IList || v is IDictionary)) return v;
			try { return Activator.CreateInstance(v.GetType(), v); }
			catch (Exception) { return v; }
		}
	}
}
