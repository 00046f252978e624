// Host side: plays the part of the Unity player that hosts the game: loads the first scene, runs frames, and reads typed lines as keyboard and pointer.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input: each typed line is split into words and handed to Run, and
/// after every command (and every frame of a wait) ReportScene prints the scene name if it has
/// changed.
/// </summary>
public static class Program
{
	/// <summary>
	/// Holds the last scene name printed, so that ReportScene prints only changes.
	/// </summary>
	static string scene = "";

	public static void Main()
	{
		Scenes.RegisterAll();
		Engine.LoadScene("InitialLoadingScene");
		ReportScene();
		string line;
		// The loop ends when input runs out and ReadLine returns null.
		while ((line = Console.ReadLine()) != null) {
			// RemoveEmptyEntries drops the empty words left by repeated spaces, so w[0] is always
			// the command word.
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped without running a frame or
			// reporting the scene.
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			// A bad number, an unknown key name or a missing argument throws here; the error is
			// printed and the next line is read.
			try {
				Run(w);
			} catch (Exception e) {
				Console.WriteLine("error: " + line + ": " + e.Message);
			}
			ReportScene();
		}
	}

	static void Run(string[] w)
	{
		switch (w[0]) {
		case "wait":
			// Runs 30 frames per second asked for, e.g. "wait 1.5" gives 45 frames; zero or a
			// negative time runs none. The invariant culture makes "1.5" parse the same in any
			// locale.
			for (int n = Mathf.RoundToInt(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture) * 30); n > 0; n--) {
				Engine.RunFrames(1);
				ReportScene();
			}
			break;
		case "press": Engine.Press(Key(w[1])); Engine.RunFrames(1); break;
		// hold and release only change the key state and run no frame; the key takes effect on the
		// next wait or press.
		case "hold": Engine.SetKey(Key(w[1]), true); break;
		case "release": Engine.SetKey(Key(w[1]), false); break;
		case "axis": Engine.SetAxis(w[1], float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); break;
		// Joins the remaining words so that a name containing spaces survives the split, with runs
		// of spaces reduced to one.
		case "click": Click(string.Join(" ", w.Skip(1))); break;
		case "show": Show(); break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Case-insensitive parse, so "space" and "Space" both work; an unknown name throws and is
	/// reported by Main.
	/// </summary>
	static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

	/// <summary>
	/// Builds the slash-separated path from the root, e.g.
	/// "MapCanvas/CharacterSelect/CharacterBackButton".
	/// </summary>
	static string PathOf(Transform t) => t.parent ? PathOf(t.parent) + "/" + t.name : t.name;

	static void Click(string name)
	{
		Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>()
			.Where(b => b.gameObject.activeInHierarchy && (b.name == name || PathOf(b.transform).EndsWith("/" + name))).ToArray();
		if (buttons.Length > 0) {
			// Any stops at the first button whose HostClick returns true, so only that one is
			// clicked; the message is printed only when none accepts.
			if (!buttons.Any(b => b.HostClick()))
				Console.WriteLine("not clickable now: " + name);
			return;
		}
		// Used only when no active button matches, to click any other object by name.
		GameObject go = GameObject.Find(name);
		if (go)
			Engine.Click(go);
		else
			Console.WriteLine("nothing to click: " + name);
	}

	static void ReportScene()
	{
		if (Application.loadedLevelName != scene)
			Console.WriteLine("scene: " + (scene = Application.loadedLevelName));
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00"));
		GameManager gm = GameManager.instance;
		// Unity's object-to-bool test skips a missing or destroyed manager or character.
		if (gm && gm.character)
			Console.WriteLine("player " + gm.character.name + " at " + gm.character.transform.position + ", health " + gm.character.mHealth);
		InventoryManager inv = InventoryManager.instance;
		if (inv)
			Console.WriteLine("HUD snacks " + inv.mScoobySnacksLabel?.text + ", golden " + inv.mGoldenScoobySnacksLabel?.text);
		Boss boss = UnityEngine.Object.FindObjectOfType<Boss>();
		if (boss)
			Console.WriteLine("boss " + boss.name + " phase " + boss.mCurrentPhase + ", health " + boss.mHealth);
		if (Fade.instance && Fade.instance.mAnalytics)
			Console.WriteLine("analytics: " + string.Join("; ", Fade.instance.mAnalytics.events));
	}
}
