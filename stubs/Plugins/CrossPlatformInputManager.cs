// Replacement for UnitySampleAssets' CrossPlatformInputManager, answered from UnityEngine.Input; written from the game's calls, not the package's code.
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return Input.GetAxis(name); }
		public static bool GetButton(string name) { return Input.GetButton(name); }
	}
}
