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
		float fill = 1f;

		public Sprite sprite { get; set; }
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
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (g.enabled && !g.interactable) return false;
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		// Instantiate gives a copy its own event with the same listeners (Cloner copies the stand-in's own objects).
		ButtonClickedEvent click = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return click; } }

		// Host side: a click on the button as a player would make it. Nothing happens when the button is inactive,
		// not interactable (itself or by a CanvasGroup above it), of zero size (a zero x or y scale on it or above it),
		// or under a disabled GraphicRaycaster. Returns whether onClick ran.
		public bool HostClick()
		{
			if (!this || !enabled || !gameObject.activeInHierarchy || !IsInteractable()) return false;
			Vector3 size = transform.lossyScale;
			if (size.x == 0f || size.y == 0f) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
				if (r != null)
				{
					if (!r.enabled) return false;
					break;
				}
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
	}
}
