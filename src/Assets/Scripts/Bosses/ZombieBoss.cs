using UnityEngine;

public class ZombieBoss : Boss
{
	public Animator mAnimTree;
}
