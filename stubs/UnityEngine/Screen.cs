// Stand-in for Unity's Screen and Handheld (UnityEngine); not Unity's code. Movies are recorded, not played.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static readonly List<string> moviesPlayed = new List<string>();

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			moviesPlayed.Add(path);
			System.Console.Out.WriteLine("Handheld.PlayFullScreenMovie: " + path);
			// Always returns true, and nothing is shown.
			return true;
		}
	}
}
