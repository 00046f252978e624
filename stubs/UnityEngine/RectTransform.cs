// Stand-in for Unity's RectTransform (UnityEngine); not Unity's code. Anchored position is the local x/y.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPos.x, localPos.y); }
			set { localPos = new Vector3(value.x, value.y, localPos.z); }
		}
	}
}
