// Stand-in for Unity's Time (UnityEngine); not Unity's code. A frame is 1/30 s.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameLength = 1f / 30f;
		internal static double timeD, fixedTimeD, realD;
		internal static float frameDelta;
		internal static bool inFixed;
		static float scale = 1f;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		/// <summary>
		/// Advances by exactly one frame length per frame, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realD; } }
		public static float unscaledDeltaTime { get { return realD > 0 ? FrameLength : 0f; } }

		internal static void BeginFrame()
		{
			frameDelta = FrameLength * scale;
			timeD += frameDelta;
			realD += FrameLength;
		}

		internal static void Reset()
		{
			timeD = fixedTimeD = realD = 0;
			frameDelta = 0f;
			inFixed = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
