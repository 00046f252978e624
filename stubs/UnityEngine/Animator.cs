// Stand-in for Unity's Animator (UnityEngine); not Unity's code. No clips play: it keeps parameters and triggers set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public List<string> triggersSet = new List<string>();

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly List<TriggerEvent> events = new List<TriggerEvent>();
		readonly Dictionary<string, int> pending = new Dictionary<string, int>();

		class TriggerEvent
		{
			public string trigger;
			public float delay;
			public string message;
			public object parameter;
			public bool hasParameter;
		}

		public float speed { get; set; } = 1f;

		public void SetTrigger(string name)
		{
			triggersSet.Add(name);
			bools[name] = true;
			if (!enabled || !gameObject.activeInHierarchy || speed <= 0f || GetPending(name) > 0) return;
			foreach (TriggerEvent e in events)
				if (e.trigger == name) Schedule(e, e.delay / speed);
		}

		public void ResetTrigger(string name) { bools[name] = false; }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

		// Host side, for the clip's animation events: after SetTrigger(trigger), once delay seconds (at speed 1) have passed,
		// the message is sent to this object. The clip plays once: setting the trigger again while its events are pending adds none.
		public void AddEvent(string trigger, float delay, string message)
		{
			events.Add(new TriggerEvent { trigger = trigger, delay = delay, message = message });
		}

		// The same, for an event that passes its parameter (an animation event's int/float/string/object parameter).
		public void AddEvent(string trigger, float delay, string message, object parameter)
		{
			events.Add(new TriggerEvent { trigger = trigger, delay = delay, message = message, parameter = parameter, hasParameter = true });
		}

		int GetPending(string trigger) { int n; return pending.TryGetValue(trigger, out n) ? n : 0; }

		void Schedule(TriggerEvent e, float delay)
		{
			pending[e.trigger] = GetPending(e.trigger) + 1;
			Scheduler.After(delay, () =>
			{
				pending[e.trigger]--;
				if (!this || !enabled || !gameObject.activeInHierarchy) return;
				if (e.hasParameter) gameObject.SendMessage(e.message, e.parameter, SendMessageOptions.DontRequireReceiver);
				else gameObject.SendMessage(e.message, SendMessageOptions.DontRequireReceiver);
			});
		}
	}
}
