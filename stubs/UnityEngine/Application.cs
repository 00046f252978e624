// Stand-in for Unity's Application (UnityEngine); not Unity's code. URLs and page calls are recorded and printed.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();
		public static readonly List<string> externalCalls = new List<string>();

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isMobilePlatform { get; set; }
		public static bool isWebPlayer { get; set; }
		public static bool isEditor { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) { Levels.Request(name); }

		public static AsyncOperation LoadLevelAsync(string name) { return Levels.RequestAsync(name); }

		/// <summary>
		/// Unlike Unity, which opens the address in a browser, this stub only records the URL and
		/// prints it.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			System.Console.Out.WriteLine("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Unlike Unity, which calls a JavaScript function on the web page, this stub only records
		/// the call as text and prints it.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			string call = functionName + "(" + string.Join(", ", args) + ")";
			externalCalls.Add(call);
			System.Console.Out.WriteLine("Application.ExternalCall: " + call);
		}

		internal static void Reset()
		{
			openedURLs.Clear();
			externalCalls.Clear();
			loadedLevelName = "";
			isMobilePlatform = isWebPlayer = isEditor = false;
			targetFrameRate = -1;
		}
	}
}
