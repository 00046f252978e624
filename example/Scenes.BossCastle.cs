// Host side: plays the part of Unity's scene file for Level5's boss rooms: the Black Knight (Boss) and, behind the Dracula door, Dracula.
// Black Knight room x [400, 480]: floors "Level1Terrain" top y=0 and "Level2Terrain" top y=-12 break, the pit floor top y=-24 stays; his platforms
// ("KnightPlatforms", x=440) at y=8, -4, -16, one per difficulty. Dracula room x [490, 570], floor top y=0: the Dracula door's exit ("DraculaRoomEntrance",
// Scenes.Parts.Levels.cs) at x=520, his trigger x=524, his perch x=505, the moon x=541, Dracula x=555.
using UnityEngine;

public static partial class Scenes
{
	static void KnightRoom(CheckPointManager cpm, Transform room)
	{
		GameObject floor1 = Ground("Level1Terrain", new Vector3(440, -0.5f, 0), new Vector2(80, 1), room);
		GameObject floor2 = Ground("Level2Terrain", new Vector3(440, -12.5f, 0), new Vector2(80, 1), room);
		Ground("KnightPit", new Vector3(440, -24.5f, 0), new Vector2(80, 1), room);
		Transform plats = Make("KnightPlatforms", room).transform;
		plats.position = new Vector3(440, 0, 0);
		for (int i = 0; i < 3; i++)
			Ground("KnightPlatform" + (i + 1), new Vector3(440, 8 - 12 * i, 0), new Vector2(4, 1), plats).GetComponent<BoxCollider2D>().enabled = false;
		GameObject axe = Mover("FlyingAxe", new Vector2(1, 1), 0, false);
		axe.AddComponent<AudioSource>();
		SpinningAxe spin = axe.AddComponent<SpinningAxe>();
		spin.mBlackKnight = true;
		spin.mRotate = true;
		spin.mMoveSpeed = 500;
		spin.mSpinTime = 1;
		GameObject shock = Mover("Shockwave", new Vector2(1, 1), 3);
		GameObject broken = Prefab("PlatformBreak", 2, typeof(ParticleSystem));
		cpm.mBossBK = Twice(prefab => {
			Boss b = BossRoot<Boss>("BlackKnight", new Vector3(455, 0.1f, 0), prefab, new Vector2(2, 3));
			b.mPlatTrans = plats;
			b.mFlyingAxe = axe;
			b.mShockwaveParticle = shock;
			b.mLevel1Terrain = floor1;
			b.mLevel2Terrain = floor2;
			b.mPlatformBreakPrefab = broken;
			Melee(b);
			Trigger(b, 405, new Vector3(440, 4, 0), 400);
			b.GetComponent<Animator>().AddEvent("Attack1", 1.5f, "attackDodged");
			return b;
		});
	}

	static void DraculaRoom(CheckPointManager cpm, Transform room)
	{
		Ground("DraculaFloor", new Vector3(530, -0.5f, 0), new Vector2(80, 1), room);
		Solid("DraculaWallLeft", new Vector3(489.5f, 8, 0), new Vector2(1, 18), room);
		Solid("DraculaWallRight", new Vector3(570.5f, 8, 0), new Vector2(1, 18), room);
		Transform perch = Make("DraculaPerch", room).transform;
		perch.position = new Vector3(505, 0, 0);
		Transform moon = Make("MoonLeft", room).transform;
		moon.position = new Vector3(541, 10, 0);
		Transform center = Make("DraculaCenter", room).transform;
		center.position = new Vector3(530, 3, 0);
		GameObject swirl = Mover("BatSwirl", new Vector2(1, 1), 0, false);
		SpinningAxe s = swirl.AddComponent<SpinningAxe>();
		s.mMoveSpeed = 400;
		s.mSpinTime = 1;
		GameObject bat = Mover("Bat", new Vector2(0.8f, 0.6f), 5);
		cpm.mBossDrac = Twice(prefab => {
			DraculaBoss b = BossRoot<DraculaBoss>("Dracula", new Vector3(555, 0.1f, 0), prefab, new Vector2(2, 3.2f), 4);
			b.mPlatTrans = perch;
			b.mMoonLeft = moon;
			b.mCenter = center;
			b.mFlyingAxe = swirl;
			b.mBatPrefab = bat;
			Melee(b);
			Trigger(b, 524, new Vector3(530, 4, 0), 490);
			Animator a = b.GetComponent<Animator>();
			a.AddEvent("Wake", 0.5f, "setStationary", 1);
			a.AddEvent("Attack2", 1.2f, "attackDodged");
			a.AddEvent("Attack1", 0.1f, "setStationary", 1);
			a.AddEvent("Attack1", 1f, "spawnBats");
			a.AddEvent("Attack1", 1.5f, "setStationary", 1);
			return b;
		});
	}
}
