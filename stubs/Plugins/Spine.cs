// Replacement for the Spine runtime's renderer parts (SkeletonRenderer, SkeletonAnimator, Spine.Skeleton), written from the game's calls; not the plugin's code.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public float r = 1, g = 1, b = 1, a = 1;
		public float A { get { return a; } set { a = value; } }
		internal SkeletonRenderer owner;
	}
}

public class SkeletonRenderer : MonoBehaviour
{
	Spine.Skeleton mSkeleton;

	public Spine.Skeleton skeleton
	{
		get
		{
			if (mSkeleton == null || mSkeleton.owner != this) mSkeleton = new Spine.Skeleton { owner = this };
			return mSkeleton;
		}
	}

	public void Reset() { mSkeleton = null; }
}

public class SkeletonAnimator : SkeletonRenderer
{
}
