// Stand-in for Unity's YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine and AsyncOperation (UnityEngine); not Unity's code.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal Coroutine parent;
		internal Coroutine child;
		internal int readyFrame;
		internal double resumeTime;
		internal bool endOfFrame;
		internal AsyncOperation op;

		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal int frames;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
