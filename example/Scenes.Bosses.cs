// Host side: plays the part of Unity's scene files for the boss rooms of Level1..Level5 (the bosses, their triggers and the prefabs their reset makes).
// Layout: "BossApproach" floor x [300, 400], room x [400, 480] (floor top y=0, right wall x=480), "BossTrigger" at x=405 (closes the left wall x=400
// and sends the camera to "BossCamera" at (440, 4)). Bosses have their pivot at their feet: a trigger hit box (Boss.mColl) above it, a thin solid "Feet"
// box at the pivot (what they stand on, kept while the hit box is off), a "Hurt" box (Boss.mWeaponCollider). Level5 adds the Dracula room x [490, 570].
// Each boss is built twice by the same code: in the scene, and as CheckPointManager's prefab (mBossPrefab, Level5: mBossBK and mBossDrac).
using System;
using UnityEngine;

public static partial class Scenes
{
	static void AddBoss(int n)
	{
		Transform room = Make("BossRoom").transform;
		Ground("BossApproach", new Vector3(350, -0.5f, 0), new Vector2(100, 1), room);
		Solid("BossWallRight", new Vector3(480.5f, -8, 0), new Vector2(1, 44), room);
		if (n != 5) Ground("BossFloor", new Vector3(440, -0.5f, 0), new Vector2(80, 1), room);
		CheckPointManager cpm = CheckPointManager.instance;
		switch (n) {
			case 1: MummyRoom(cpm, room); break;
			case 2: SwampRoom(cpm, room); break;
			case 3: HorsemanRoom(cpm, room); break;
			case 4: ZombieRoom(cpm, room); break;
			default: KnightRoom(cpm, room); DraculaRoom(cpm, room); break;
		}
	}

	// A boss asleep at feet, built inactive (a scene boss) or as a prefab; see Twice.
	static T BossRoot<T>(string name, Vector3 feet, bool prefab, Vector2 size, float gravity = 3) where T : Boss
	{
		GameObject go = prefab ? Engine.MakePrefab(new GameObject(name)) : Make(name, null, false);
		go.transform.position = feet;
		go.AddComponent<Animator>();
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.gravityScale = gravity;
		rb.isKinematic = true;
		BoxCollider2D hit = go.AddComponent<BoxCollider2D>();
		hit.size = size;
		hit.offset = new Vector2(0, size.y / 2 - 0.1f);
		hit.isTrigger = true;
		T boss = go.AddComponent<T>();
		boss.mHealth = 100;
		boss.mMugshot = new Sprite("mugshot_" + name);
		boss.mParticleSystem = Make<ParticleSystem>("FX_bossState", go.transform);
		boss.mDizzyParticles = Make("DizzyStars", go.transform, false);
		boss.mDizzyParticles.AddComponent<ParticleSystem>();
		return boss;
	}

	// Builds the boss as CheckPointManager's prefab, then again in the scene, awake; returns the prefab.
	static GameObject Twice(Func<bool, Boss> build)
	{
		GameObject prefab = build(true).gameObject;
		build(false).gameObject.SetActive(true);
		return prefab;
	}

	// A boss's usual boxes: its "Hurt" swing in front (Boss.mWeaponCollider) and its "Feet".
	static void Melee(Boss boss)
	{
		boss.mWeaponCollider = BossWeapon(boss, new Vector2(1.3f, 1.5f), new Vector2(1.2f, 2));
		Box("Feet", boss.transform.position, new Vector2(1.6f, 0.2f), boss.transform, false);
	}

	static BoxCollider2D BossWeapon(Boss boss, Vector2 local, Vector2 size)
	{
		GameObject go = Box("Hurt", boss.transform.position + (Vector3)local, size, boss.transform);
		go.AddComponent<Hurt>();
		return go.GetComponent<BoxCollider2D>();
	}

	// The trigger at the room's entrance; its children (unparented when the player enters): [0] the camera's target, [1] the room it closes.
	static BossTrigger Trigger(Boss boss, float x, Vector3 camera, float left)
	{
		BossTrigger t = Box("BossTrigger", new Vector3(x, 3, 0), new Vector2(2, 6), boss.transform).AddComponent<BossTrigger>();
		Make("BossCamera", t.transform).transform.position = camera;
		Transform closed = Make("BossRoomClosed", t.transform, false).transform;
		Solid("BossWallLeft", new Vector3(left - 0.5f, -8, 0), new Vector2(1, 44), closed);
		return t;
	}

	// A prefab that moves (shockwave, wave, bat): a body without gravity and a box that hurts.
	static GameObject Mover(string name, Vector2 size, float kill, bool hurts = true)
	{
		GameObject go = Prefab(name, kill, typeof(SpriteRenderer));
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = true;
		if (hurts) go.AddComponent<Hurt>();
		return go;
	}

	static void MummyRoom(CheckPointManager cpm, Transform room)
	{
		Animator sarco = Make<Animator>("Sarcophagus", room);
		sarco.transform.position = new Vector3(455, 1.5f, 0);
		cpm.mBossPrefab = Twice(prefab => {
			MummyBoss b = BossRoot<MummyBoss>("MummyBoss", new Vector3(455, 0.1f, 0), prefab, new Vector2(2, 3));
			b.mSarco = sarco;
			Melee(b);
			Trigger(b, 405, new Vector3(440, 4, 0), 400);
			Animator a = b.GetComponent<Animator>();
			a.AddEvent("Wake", 1f, "setStationary", 1);
			a.AddEvent("Attack1", 0.6f, "ShakeCamera");
			a.AddEvent("Attack1", 1.2f, "attackDodged");
			return b;
		});
	}

	static void SwampRoom(CheckPointManager cpm, Transform room)
	{
		GameObject door = Make("SkullDoor", room);
		door.transform.position = new Vector3(472, 3, 0);
		door.AddComponent<SpriteRenderer>();
		GameObject shroom = Make("Mushroom", room, false);
		shroom.transform.position = new Vector3(440, 0, 0);
		shroom.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		shroom.AddComponent<Animator>();
		PolygonCollider2D pad = shroom.AddComponent<PolygonCollider2D>();
		pad.points = new Vector2[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(-1, 1) };
		pad.isTrigger = true;
		pad.enabled = false;
		Trampoline t = shroom.AddComponent<Trampoline>();
		t.mVerticleForce = 1.2f;
		t.mRepositionOffset = new Vector3(0, 3, 0);
		shroom.SetActive(true);
		Transform water = Make("Water", room).transform;
		water.position = new Vector3(440, -3, 0);
		water.gameObject.AddComponent<SpriteRenderer>();
		Transform ground = Make("SwampGroundLevel", room).transform;
		ground.position = new Vector3(440, 0, 0);
		GameObject pillar = Prefab("WavePillar", 2.5f, typeof(SpriteRenderer), typeof(Hurt));
		BoxCollider2D pc = pillar.AddComponent<BoxCollider2D>();
		pc.size = new Vector2(1.5f, 6);
		pc.offset = new Vector2(0, 3);
		pc.isTrigger = true;
		GameObject impact = Prefab("WaterGroundImpact", 2, typeof(ParticleSystem));
		GameObject splash = Prefab("WaterImpactSmall", 1, typeof(ParticleSystem));
		GameObject grow = Prefab("TrampolineGrow", 2, typeof(ParticleSystem));
		GameObject wave = Mover("TidalWave", new Vector2(4, 34), 15);
		GameObject shock = Mover("Shockwave", new Vector2(1, 1), 3);
		cpm.mBossPrefab = Twice(prefab => {
			SwampBoss b = BossRoot<SwampBoss>("SwampBoss", new Vector3(455, 0.1f, 0), prefab, new Vector2(2, 3), 4);
			b.mSkullDoor = door;
			b.mPlatTrans = door.transform;
			b.mMushroom = shroom;
			b.mWater = water;
			b.groundLevel = ground;
			b.mWavePillar = pillar;
			b.mWaterGroundImpact = impact;
			b.mWaterImpactSmall = splash;
			b.mParticleTrampolineGrow = grow;
			b.mTidalWavePrefab = wave;
			b.mShockwaveParticle = shock;
			Melee(b);
			BossTrigger trigger = Trigger(b, 405, new Vector3(440, 4, 0), 400);
			Box("BossTrapDoor", new Vector3(410, 4, 0), new Vector2(1, 4), trigger.transform.GetChild(1));
			Animator a = b.GetComponent<Animator>();
			a.AddEvent("Wake", 0.5f, "setStationary", 1);
			a.AddEvent("Attack1", 0.5f, "SpawnWaterParticle");
			a.AddEvent("Attack1", 1.2f, "attackDodged");
			a.AddEvent("Attack2", 1f, "ShakeCamera");
			return b;
		});
	}
}
