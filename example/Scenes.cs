// Host side: plays the part of Unity's scene files, registering a setup for each scene the game loads.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		RegisterBoot();
		RegisterTitle();
		RegisterCredits();
		RegisterMap();
		RegisterLevels();
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent) {
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static GameObject Box(string name, Vector3 position, Vector2 size, Transform parent = null, bool trigger = true, bool active = true)
	{
		GameObject go = Make(name, parent, active);
		go.transform.position = position;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	// A prefab with the given components; a copy destroys itself after kill seconds (none if 0).
	static GameObject Prefab(string name, float kill, params Type[] parts)
	{
		GameObject go = Engine.MakePrefab(new GameObject(name));
		foreach (Type t in parts) go.AddComponent(t);
		if (kill > 0) go.AddComponent<KillScript>().mKillTime = kill;
		return go;
	}

	// The orthographic main camera of the screens drawn around the origin (movie, map, credits).
	static void MainCamera()
	{
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = 5;
		cam.transform.position = new Vector3(0, 0, -10);
	}
}
