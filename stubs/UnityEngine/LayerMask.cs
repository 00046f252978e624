// Stand-in for Unity's LayerMask (UnityEngine); not Unity's code.
namespace UnityEngine
{
	public struct LayerMask
	{
		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { LayerMask m; m.mask = i; return m; }
	}
}
