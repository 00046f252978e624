// Stand-in for Unity's MonoBehaviour (UnityEngine); not Unity's code.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			System.Reflection.MethodInfo m = Runtime.FindMethod(GetType(), methodName, hasArg);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			if (!go.live) { Scheduler.InactiveError(this, methodName); return null; }
			return Runtime.Invoke(this, m, value, hasArg);
		}
	}
}
