// Host side: plays the part of Unity's scene file for Level4's boss room: the Zombie in his tree, with his boomerang axes.
// The Zombie runs Boss's phases: his "Spinner" (Boss.mPlatTrans, found at StartBossFight) holds one step per difficulty; his landing shakes two
// branches off the tree (mLevel1Terrain, mLevel2Terrain); his axes (SpinningAxe, mBoomerang) fly at the player and come back, and one that hits him stuns him.
// His prefab is both CheckPointManager.mBossPrefab and mBossBK, the field Boss.BossReset reads.
using UnityEngine;

public static partial class Scenes
{
	static void ZombieRoom(CheckPointManager cpm, Transform room)
	{
		Animator tree = Make<Animator>("ZombieTree", room);
		tree.transform.position = new Vector3(470, 0, 0);
		GameObject branch1 = Make("TreeBranch1", tree.transform), branch2 = Make("TreeBranch2", tree.transform);
		branch1.transform.position = new Vector3(466, 9, 0);
		branch2.transform.position = new Vector3(474, 7, 0);
		GameObject broken = Prefab("BranchBreak", 2, typeof(ParticleSystem));
		GameObject axe = Mover("BoomerangAxe", new Vector2(1, 1), 0, false);
		axe.GetComponent<Rigidbody2D>().gravityScale = 1;
		axe.AddComponent<AudioSource>();
		SpinningAxe spin = axe.AddComponent<SpinningAxe>();
		spin.mBoomerang = true;
		spin.mRotate = true;
		spin.mMoveSpeed = 500;
		spin.mSpinTime = 1;
		GameObject shock = Mover("Shockwave", new Vector2(1, 1), 3);
		cpm.mBossPrefab = cpm.mBossBK = Twice(prefab => {
			ZombieBoss b = BossRoot<ZombieBoss>("ZombieBoss", new Vector3(455, 0.1f, 0), prefab, new Vector2(2, 3));
			b.mAnimTree = tree;
			b.mFlyingAxe = axe;
			b.mShockwaveParticle = shock;
			b.mLevel1Terrain = branch1;
			b.mLevel2Terrain = branch2;
			b.mPlatformBreakPrefab = broken;
			Melee(b);
			Transform spinner = Make("Spinner", b.transform).transform;
			spinner.localPosition = new Vector3(0, 1.5f, 0);
			for (int i = 0; i < 3; i++) Make("SpinnerStep" + (i + 1), spinner).transform.localPosition = new Vector3(0, -1.4f, 0);
			Trigger(b, 405, new Vector3(440, 4, 0), 400);
			b.GetComponent<Animator>().AddEvent("Attack1", 1.5f, "attackDodged");
			return b;
		});
	}
}
