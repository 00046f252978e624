// Stand-in for Unity's UI components (UnityEngine.UI) and CanvasGroup (UnityEngine); not Unity's code. They hold state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;

		public RectTransform rectTransform
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				return rt != null ? rt : gameObject.AddComponent<RectTransform>();
			}
		}
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		float fill = 1f;

		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;

		// As Unity's: interactable, and not turned off by a CanvasGroup above it.
		public bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
			internal Button owner;
		}

		ButtonClickedEvent click = new ButtonClickedEvent();

		// A copy made by Instantiate gets its own event (with the same listeners), as in Unity.
		public ButtonClickedEvent onClick
		{
			get
			{
				if (click.owner == null) click.owner = this;
				else if (click.owner != this)
				{
					ButtonClickedEvent copy = new ButtonClickedEvent { owner = this };
					copy.CopyListeners(click);
					click = copy;
				}
				return click;
			}
			set { click = value; if (value != null) value.owner = this; }
		}

		// Host side: a click on the button as a player would make it. Nothing happens when the button is inactive,
		// not interactable, under a CanvasGroup that blocks it, or under a disabled GraphicRaycaster. Returns whether onClick ran.
		public bool HostClick()
		{
			if (!this || !enabled || !gameObject.activeInHierarchy || !IsInteractable()) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
				if (r != null)
				{
					if (!r.enabled) return false;
					break;
				}
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (g.enabled && !g.blocksRaycasts) return false;
			}
			onClick.Invoke();
			return true;
		}
	}

	public class GraphicRaycaster : Behaviour { }

	public class ScrollRect : Behaviour
	{
		public Vector2 normalizedPosition { get; set; }
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		float a = 1f;

		public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
