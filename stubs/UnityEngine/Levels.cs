// Stand-in for Unity's scene loading (UnityEngine): scenes are setups the host registers; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Levels
	{
		static readonly List<string> names = new List<string>();
		static readonly Dictionary<string, Action> setups = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static string pending;
		static bool started;
		internal static Action<string> loaded;

		internal static void Register(string name, Action setup)
		{
			if (!names.Contains(name)) names.Add(name);
			setups[name] = setup;
		}

		static bool Known(string name)
		{
			if (setups.ContainsKey(name)) return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		internal static void Request(string name)
		{
			if (Known(name)) pending = name;
		}

		internal static AsyncOperation RequestAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { scene = name };
			if (Known(name)) loading.Add(op);
			return op;
		}

		internal static void EndOfFrame()
		{
			if (pending != null)
			{
				string name = pending;
				pending = null;
				Load(name);
			}
			foreach (AsyncOperation op in loading.ToArray())
			{
				op.frames++;
				op.progress = Math.Min(0.9f, op.frames * 0.3f);
				// Each async load finishes after a fixed four end-of-frame calls, with progress
				// 0.3, 0.6 and 0.9 before the load and then 1; in Unity, progress follows the
				// actual loading.
				if (op.frames < 4) continue;
				loading.Remove(op);
				Load(op.scene);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		internal static void Load(string name)
		{
			if (!Known(name)) return;
			foreach (GameObject go in Runtime.objects.ToArray())
				if (!go.destroyed && go.tr.parentT == null && !go.keep && !go.prefabRoot) Runtime.DestroyNow(go);
			int index = names.IndexOf(name);
			Application.loadedLevelName = name;
			try { setups[name](); }
			catch (Exception e) { Runtime.Report(e, "scene setup " + name); }
			if (started)
				foreach (GameObject go in Runtime.objects.ToArray())
					if (!go.destroyed && go.live) Runtime.Send(go, "OnLevelWasLoaded", index, true);
			started = true;
			Runtime.FlushDestroys();
			if (loaded != null) loaded(name);
		}

		internal static void Reset()
		{
			names.Clear();
			setups.Clear();
			loading.Clear();
			pending = null;
			started = false;
			loaded = null;
		}
	}
}
