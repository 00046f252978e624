// Stand-in for Unity's object world (UnityEngine): life cycle, messages by name, destruction; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Exception> exceptions = new List<Exception>();
		internal static int frame;

		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Report(Exception e, string where)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			exceptions.Add(e);
			string trace = e.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			Console.Out.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (trace.Length > 0 ? "\n" + (nl > 0 ? trace.Substring(0, nl) : trace) : ""));
		}

		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			var key = (type, name, hasArg);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo fallback = null;
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == (hasArg ? 1 : 0)) { found = m; break; }
					if (fallback == null && (ps.Length <= 1 || ps[1].IsOptional)) fallback = m;
				}
				if (found == null) found = fallback;
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo m, object arg, bool hasArg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length > 0)
			{
				args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type pt = ps[i].ParameterType;
					if (i == 0 && hasArg) args[i] = Convert(arg, pt);
					else if (ps[i].HasDefaultValue) args[i] = ps[i].DefaultValue;
					else args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				}
			}
			try { return m.Invoke(target, args); }
			catch (Exception e) { Report(e, target.GetType().Name + "." + m.Name); return null; }
		}

		static object Convert(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (t.IsEnum && v is IConvertible) return Enum.ToObject(t, v);
			if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return System.Convert.ChangeType(v, t);
			return v;
		}

		internal static Coroutine Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
		{
			IEnumerator e = Call(mb, m, arg, hasArg) as IEnumerator;
			return e == null ? null : Scheduler.Start(mb, e, m.Name);
		}

		internal static bool Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, false);
			if (m == null) return false;
			Invoke(mb, m, null, false);
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg, bool hasArg)
		{
			if (go.destroyed || !go.live) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
				if (m == null) continue;
				any = true;
				Invoke(mb, m, arg, hasArg);
			}
			return any;
		}

		// The components of type T on live objects, in scene order.
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !go.live) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && c is T) yield return (T)c;
			}
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (c.go.live) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Message(mb, "Awake");
			}
			if (mb.enabledField && !mb.destroyed && mb.go.live) Message(mb, "OnEnable");
		}

		static bool ShouldLive(GameObject go)
		{
			if (go.destroyed || !go.activeField) return false;
			Transform p = go.tr.parentT;
			return p == null ? !go.prefabRoot : p.go.live;
		}

		internal static void Refresh(GameObject go)
		{
			bool should = ShouldLive(go);
			if (should == go.live) return;
			go.live = should;
			foreach (Component c in go.components.ToArray())
			{
				if (go.live != should) break;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (should) Wake(mb);
				else
				{
					if (mb.awoken && mb.enabledField) Message(mb, "OnDisable");
					Scheduler.StopAll(mb);
				}
			}
			Transform[] kids = go.tr.children.ToArray();
			foreach (Transform k in kids)
				if (!k.go.destroyed) Refresh(k.go);
		}

		internal static void RunStarts()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledField || !mb.go.live) continue;
				mb.started = true;
				Message(mb, "Start");
			}
		}

		internal static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && !mb.destroyed && mb.enabledField && mb.go.live) Message(mb, message);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0f) { Scheduler.After(t, () => Destroy(obj, 0f)); return; }
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void FlushDestroys()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			Compact();
		}

		// Destroyed entries stay in objects/behaviours (every walk over them skips destroyed ones) until the next FlushDestroys compacts them.
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if ((object)go != null) DestroyObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (c.go.live && mb.awoken && mb.enabledField) Message(mb, "OnDisable");
				End(mb);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			go.activeField = false;
			Refresh(go);
			DestroyTree(go);
			Transform p = go.tr.parentT;
			if (p != null) { p.children.Remove(go.tr); go.tr.parentT = null; }
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) End(mb);
				c.destroyed = true;
			}
			go.destroyed = true;
			foreach (Transform k in go.tr.children.ToArray()) DestroyTree(k.go);
		}

		// A behaviour that was never awoken has no coroutines (they need a live object, and a live object's behaviours are awoken).
		static void End(MonoBehaviour mb)
		{
			if (mb.awoken) Message(mb, "OnDestroy");
			Scheduler.StopAll(mb);
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		/// <summary>
		/// Unlike a Unity scene unload, this sends no OnDisable or OnDestroy and only marks every
		/// object and component destroyed.
		/// </summary>
		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.live = false;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			exceptions.Clear();
			frame = 0;
		}
	}
}
