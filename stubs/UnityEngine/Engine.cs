// Host side of the stand-in engine (not Unity's API): reset the world, register scenes, run frames, feed input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<KeyCode> pressed = new List<KeyCode>();
		static readonly List<GameObject> clicks = new List<GameObject>();

		public static List<Exception> Exceptions { get { return Runtime.exceptions; } }

		public static event Action<string> SceneLoaded
		{
			add { Levels.loaded += value; }
			remove { Levels.loaded -= value; }
		}

		public static void Reset()
		{
			Runtime.Clear();
			Statics.Restore();
			Scheduler.Clear();
			Levels.Reset();
			Physics2D.Reset();
			Time.Reset();
			Application.Reset();
			pressed.Clear();
			clicks.Clear();
			PlayerPrefs.DeleteAll();
			Input.ResetAll();
			Random.ResetSeed();
			Screen.width = 1920;
			Screen.height = 1080;
			AudioListener.volume = 1f;
			Handheld.moviesPlayed.Clear();
		}

		public static void RegisterScene(string name, Action setup) { Levels.Register(name, setup); }

		public static void LoadScene(string name) { Levels.Load(name); }

		public static GameObject MakePrefab(GameObject go)
		{
			if (go.tr.parentT != null) go.tr.SetParent(null, true);
			go.prefabRoot = true;
			go.keep = false;
			Runtime.Refresh(go);
			return go;
		}

		public static void SetKey(KeyCode key, bool held) { Input.HostSetKey(key, held); }

		public static void Press(KeyCode key)
		{
			Input.HostSetKey(key, true);
			pressed.Add(key);
		}

		public static void SetAxis(string axis, float value) { Input.HostSetAxis(axis, value); }

		public static void Click(GameObject target)
		{
			Input.HostMouseDown();
			if ((object)target != null) clicks.Add(target);
		}

		/// <summary>
		/// Unlike Unity, where frame length varies, this counts 30 frames a second: 1 second gives
		/// 30 frames and 0.1 gives 3, and the small subtraction keeps 1.0 from rounding up to 31.
		/// </summary>
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 30f - 1e-4f)); }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) RunFrame();
		}

		static void RunFrame()
		{
			Runtime.frame++;
			Input.BeginFrame();
			Time.BeginFrame();
			GameObject[] clicked = clicks.ToArray();
			clicks.Clear();
			foreach (GameObject go in clicked)
			{
				UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
				if (button != null) button.HostClick();
				else Runtime.Send(go, "OnMouseDown", null, false);
			}

			Runtime.RunStarts();
			double step = Time.fixedDeltaTime;
			while (step > 0 && Time.timeScale > 0 && Time.fixedTimeD + step <= Time.timeD + 1e-6)
			{
				Time.fixedTimeD += step;
				Time.inFixed = true;
				try
				{
					Runtime.RunStarts();
					Runtime.Each("FixedUpdate");
					Physics2D.Step((float)step);
				}
				finally { Time.inFixed = false; }
			}
			Runtime.RunStarts();
			Runtime.Each("Update");
			Scheduler.RunCoroutines();
			Scheduler.RunInvokes();
			Scheduler.RunAfters();
			Runtime.Each("LateUpdate");
			Camera.UpdateVisibility();
			Scheduler.RunEndOfFrame();
			Runtime.FlushDestroys();
			Levels.EndOfFrame();

			KeyCode[] release = pressed.ToArray();
			pressed.Clear();
			foreach (KeyCode k in release) Input.HostSetKey(k, false);
		}
	}
}
