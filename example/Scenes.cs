// Host side: plays the part of Unity's scene files, registering a setup for each scene the game loads.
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

	internal static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent) {
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	internal static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}
}
