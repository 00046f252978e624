// Stand-in for Unity's coroutine and Invoke timing (UnityEngine); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scheduler
	{
		class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public float repeat;
			public bool cancelled;
		}

		class Timed
		{
			public double time;
			public Action action;
		}

		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Timed> afters = new List<Timed>();
		const double Eps = 1e-6;

		internal static void Clear()
		{
			running.Clear();
			invokes.Clear();
			afters.Clear();
		}

		internal static void InactiveError(MonoBehaviour owner, string what)
		{
			Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.go.name + "' is inactive!" + (what != null ? " (" + what + ")" : ""));
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.go.live) { InactiveError(owner, methodName); return null; }
			return Begin(owner, routine);
		}

		static Coroutine Begin(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			running.Add(co);
			Step(co);
			return co;
		}

		static bool Alive(Coroutine co)
		{
			return !co.done && !co.owner.destroyed && co.owner.go.live;
		}

		static void Step(Coroutine co)
		{
			if (!Alive(co)) { Kill(co); return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Runtime.Report(e, co.owner.GetType().Name + " coroutine"); more = false; }
			if (!more) { Finish(co); return; }
			Wait(co, co.routine.Current);
		}

		static void Kill(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
		}

		static void Finish(Coroutine co)
		{
			Kill(co);
			Coroutine p = co.parent;
			co.parent = null;
			if (p != null && p.child == co)
			{
				p.child = null;
				if (!p.done) Step(p);
			}
		}

		static void Wait(Coroutine co, object y)
		{
			co.readyFrame = Runtime.frame + 1;
			co.resumeTime = 0;
			co.endOfFrame = false;
			co.op = null;
			if (y is WaitForSeconds) co.resumeTime = Time.timeD + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame) co.endOfFrame = true;
			else if (y is AsyncOperation) co.op = (AsyncOperation)y;
			else if (y is Coroutine)
			{
				Coroutine c = (Coroutine)y;
				if (!c.done) { c.parent = co; co.child = c; }
			}
			else if (y is IEnumerator)
			{
				Coroutine c = Begin(co.owner, (IEnumerator)y);
				if (!c.done) { c.parent = co; co.child = c; }
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (!Alive(co)) { Kill(co); continue; }
				if (co.child != null || co.endOfFrame) continue;
				if (co.op != null) { if (co.op.isDone) Step(co); continue; }
				if (Runtime.frame >= co.readyFrame && Time.timeD + Eps >= co.resumeTime) Step(co);
			}
		}

		internal static void RunEndOfFrame()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (!co.endOfFrame || co.done) continue;
				co.endOfFrame = false;
				Step(co);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray())
				if (co.owner == (object)owner) Kill(co);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Pending { owner = owner, method = method, time = Time.timeD + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (Pending p in invokes)
				if (p.owner == (object)owner && (method == null || p.method == method)) p.cancelled = true;
			invokes.RemoveAll(p => p.cancelled);
		}

		internal static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray())
			{
				if (p.cancelled) continue;
				if (p.owner.destroyed) { p.cancelled = true; continue; }
				if (Time.timeD + Eps < p.time) continue;
				if (p.repeat > 0f) p.time += p.repeat;
				else p.cancelled = true;
				if (!Runtime.Message(p.owner, p.method))
					Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
			}
			invokes.RemoveAll(p => p.cancelled);
		}

		internal static void After(float seconds, Action action)
		{
			afters.Add(new Timed { time = Time.timeD + seconds, action = action });
		}

		internal static void RunAfters()
		{
			foreach (Timed t in afters.ToArray())
			{
				if (Time.timeD + Eps < t.time) continue;
				afters.Remove(t);
				try { t.action(); }
				catch (Exception e) { Runtime.Report(e, "Engine.After action"); }
			}
		}
	}
}
