// Stand-in for Unity's Input (UnityEngine); not Unity's code. The host sets keys, axes and clicks; changes show from the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, bool> pending = new Dictionary<KeyCode, bool>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mousePending, mouseDown;

		static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
		{
			{ "Jump", KeyCode.Space },
			{ "Attack", KeyCode.LeftControl },
		};

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v)) return v;
			// Unlike Unity, which smooths keyboard axes toward their target, this stub gives -1, 0
			// or 1 at once.
			if (axisName == "Horizontal") return KeyAxis(KeyCode.LeftArrow, KeyCode.RightArrow);
			if (axisName == "Vertical") return KeyAxis(KeyCode.DownArrow, KeyCode.UpArrow);
			return 0f;
		}

		/// <summary>
		/// Only the two names in the table are known here, and any other name gives false, where
		/// Unity throws for a button not set up in its Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) { KeyCode k; return buttons.TryGetValue(buttonName, out k) && held.Contains(k); }

		static float KeyAxis(KeyCode negative, KeyCode positive)
		{
			return (held.Contains(positive) ? 1f : 0f) - (held.Contains(negative) ? 1f : 0f);
		}

		internal static void HostSetKey(KeyCode key, bool isHeld) { pending[key] = isHeld; }

		internal static void HostSetAxis(string axis, float value)
		{
			if (value == 0f) axes.Remove(axis);
			else axes[axis] = value;
		}

		internal static void HostMouseDown() { mousePending = true; }

		internal static void BeginFrame()
		{
			down.Clear();
			foreach (KeyValuePair<KeyCode, bool> p in pending)
			{
				if (p.Value && held.Add(p.Key)) down.Add(p.Key);
				else if (!p.Value) held.Remove(p.Key);
			}
			pending.Clear();
			mouseDown = mousePending;
			mousePending = false;
		}

		internal static void ResetAll()
		{
			held.Clear();
			down.Clear();
			pending.Clear();
			axes.Clear();
			mousePending = mouseDown = false;
			multiTouchEnabled = true;
		}
	}
}
