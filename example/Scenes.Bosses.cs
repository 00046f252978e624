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
		BossGround("BossApproach", new Vector3(350, -0.5f, 0), new Vector2(100, 1), room);
		Solid("BossWallRight", new Vector3(480.5f, -8, 0), new Vector2(1, 44), room);
		if (n != 5) BossGround("BossFloor", new Vector3(440, -0.5f, 0), new Vector2(80, 1), room);
		CheckPointManager cpm = CheckPointManager.instance;
		switch (n) {
			case 1: MummyRoom(cpm, room); break;
			case 2: SwampRoom(cpm, room); break;
			case 3: HorsemanRoom(cpm, room); break;
			case 4: ZombieRoom(cpm, room); break;
			default: KnightRoom(cpm, room); DraculaRoom(cpm, room); break;
		}
	}

	static GameObject BossGround(string name, Vector3 position, Vector2 size, Transform parent)
	{
		GameObject go = Solid(name, position, size, parent);
		go.AddComponent<Ferr2D_Path>();
		return go;
	}

	// A boss asleep at feet; a prefab is made first and built asleep, a scene boss is built inactive and woken by Wake(boss, prefab).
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
		boss.mMugshot = new Sprite("mugshot_" + name);
		boss.mParticleSystem = Make<ParticleSystem>("FX_bossState", go.transform);
		boss.mDizzyParticles = Make("DizzyStars", go.transform, false);
		boss.mDizzyParticles.AddComponent<ParticleSystem>();
		return boss;
	}

	static GameObject Wake(Boss boss, bool prefab)
	{
		if (!prefab) boss.gameObject.SetActive(true);
		return boss.gameObject;
	}

	static BoxCollider2D BossBox(string name, Transform parent, Vector2 local, Vector2 size, bool trigger)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = local;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static void Feet(Boss boss) { BossBox("Feet", boss.transform, Vector2.zero, new Vector2(1.6f, 0.2f), false); }

	static BoxCollider2D BossWeapon(Boss boss, Vector2 local, Vector2 size)
	{
		BoxCollider2D box = BossBox("Hurt", boss.transform, local, size, true);
		box.gameObject.AddComponent<Hurt>();
		return box;
	}

	// The trigger at the room's entrance; its children (unparented when the player enters): [0] the camera's target, [1] the room it closes.
	static BossTrigger Trigger(Boss boss, float x, Vector3 camera, float left)
	{
		BoxCollider2D box = BossBox("BossTrigger", boss.transform, Vector2.zero, new Vector2(2, 6), true);
		box.transform.position = new Vector3(x, 3, 0);
		BossTrigger t = box.gameObject.AddComponent<BossTrigger>();
		Make("BossCamera", box.transform).transform.position = camera;
		Transform closed = Make("BossRoomClosed", box.transform, false).transform;
		Solid("BossWallLeft", new Vector3(left - 0.5f, -8, 0), new Vector2(1, 44), closed);
		return t;
	}

	static GameObject BossPrefab(string name, float kill, params Type[] parts)
	{
		GameObject go = Engine.MakePrefab(new GameObject(name));
		foreach (Type t in parts) go.AddComponent(t);
		if (kill > 0) go.AddComponent<KillScript>().mKillTime = kill;
		return go;
	}

	// A prefab that moves (shockwave, wave, bat): a body without gravity and a box that hurts.
	static GameObject Mover(string name, Vector2 size, float kill, bool hurts = true)
	{
		GameObject go = BossPrefab(name, kill, typeof(SpriteRenderer));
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
		Func<bool, GameObject> build = prefab => {
			MummyBoss b = BossRoot<MummyBoss>("MummyBoss", new Vector3(455, 0.1f, 0), prefab, new Vector2(2, 3));
			b.mSarco = sarco;
			b.mHealth = 100;
			b.mWeaponCollider = BossWeapon(b, new Vector2(1.3f, 1.5f), new Vector2(1.2f, 2));
			Feet(b);
			Trigger(b, 405, new Vector3(440, 4, 0), 400);
			Animator a = b.GetComponent<Animator>();
			a.AddEvent("Wake", 1f, "setStationary", 1);
			a.AddEvent("Attack1", 0.6f, "ShakeCamera");
			a.AddEvent("Attack1", 1.2f, "attackDodged");
			return Wake(b, prefab);
		};
		cpm.mBossPrefab = build(true);
		build(false);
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
		GameObject pillar = BossPrefab("WavePillar", 2.5f, typeof(SpriteRenderer), typeof(Hurt));
		BoxCollider2D pc = pillar.AddComponent<BoxCollider2D>();
		pc.size = new Vector2(1.5f, 6);
		pc.offset = new Vector2(0, 3);
		pc.isTrigger = true;
		GameObject impact = BossPrefab("WaterGroundImpact", 2, typeof(ParticleSystem));
		GameObject splash = BossPrefab("WaterImpactSmall", 1, typeof(ParticleSystem));
		GameObject grow = BossPrefab("TrampolineGrow", 2, typeof(ParticleSystem));
		GameObject wave = Mover("TidalWave", new Vector2(4, 34), 15);
		GameObject shock = Mover("Shockwave", new Vector2(1, 1), 3);
		Func<bool, GameObject> build = prefab => {
			SwampBoss b = BossRoot<SwampBoss>("SwampBoss", new Vector3(455, 0.1f, 0), prefab, new Vector2(2, 3), 4);
			b.mHealth = 100;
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
			b.mWeaponCollider = BossWeapon(b, new Vector2(1.3f, 1.5f), new Vector2(1.2f, 2));
			Feet(b);
			BossTrigger trigger = Trigger(b, 405, new Vector3(440, 4, 0), 400);
			BossBox("BossTrapDoor", trigger.transform.GetChild(1), Vector2.zero, new Vector2(1, 4), true).transform.position = new Vector3(410, 4, 0);
			Animator a = b.GetComponent<Animator>();
			a.AddEvent("Wake", 0.5f, "setStationary", 1);
			a.AddEvent("Attack1", 0.5f, "SpawnWaterParticle");
			a.AddEvent("Attack1", 1.2f, "attackDodged");
			a.AddEvent("Attack2", 1f, "ShakeCamera");
			return Wake(b, prefab);
		};
		cpm.mBossPrefab = build(true);
		build(false);
	}
}
