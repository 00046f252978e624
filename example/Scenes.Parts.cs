// Host side: plays the part of Unity's scene files for Level1..Level5: the level parts in x [20, 300] (collectibles, checkpoints, enemies, doors, locks, switches, builders, moving parts, tutorials).
// Every level: ground "PartsGround" (Ferr2D terrain) over x [20, 300], top at y=0, a kill volume under it; golden snacks x 24-28; "Checkpoint1" x=34; treasure key 1 x=42;
// "TreasureDoor1" x=50 (reward "TreasureChest1"), treasure item 1 x=54; treasure key 2 x=62; "TreasureDoor2" x=70, treasure item 2 x=74; then each level's own parts from x=90
// (Scenes.Parts.Levels.cs). The treasure doors and the crank wheel take the item named in HandItems out of the character's right hand (Character.mRightHandTrans):
// AddLevelParts puts these items, inactive, into the right hand of each character prefab.
using System;
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] HandItems = { "TreasureKey1", "TreasureKey2", "CrankWheel" };

	static void AddLevelParts(int n)
	{
		foreach (GameObject prefab in CharacterPrefabs()) {
			Transform hand = prefab.GetComponent<Character>().mRightHandTrans;
			foreach (string item in HandItems)
				if (!hand.FindChild(item)) Make(item, hand, false).AddComponent<SpriteRenderer>().sprite = new Sprite(item);
		}
		Transform root = Make("LevelParts").transform;
		Ground("PartsGround", new Vector3(160, -1, 0), new Vector2(280, 2), root);
		Box("KillVolume", new Vector3(160, -22, 0), new Vector2(280, 4), root).AddComponent<KillVolume>();
		for (int i = 0; i < 3; i++)
			Item("GoldenScoobySnack " + i, new Vector3(24 + 2 * i, 1.5f, 0), Collectible.CollectibleType.GoldenScoobySnack, Collectible.CollectedOn.NotTreasure, root);
		MakeCheckpoint("Checkpoint1", 34, root);
		for (int k = 1; k <= 2; k++) {
			float x = 42 + (k - 1) * 20;
			Item("Level" + n + "TreasureKey" + k, new Vector3(x, 1.5f, 0), (Collectible.CollectibleType)Enum.Parse(typeof(Collectible.CollectibleType), "Level" + n + "TreasureKey" + k), Collectible.CollectedOn.NotTreasure, root);
			LockedDoor door = TreasureDoor("TreasureDoor" + k, x + 8, k, root);
			if (n == 2 && k == 2) DripDoor(door, x + 10, root);
			else door.mGameObjectToTurnOn = Sprite("TreasureChest" + k, new Vector3(x + 9, 1, 0), root, false);
			string item = n == 1 && k == 1 ? "Treasure_Jewel" : "Treasure_Item" + k;
			Item(item, new Vector3(x + 12, 1.5f, 0), k == 1 ? Collectible.CollectibleType.TreasureItem1 : Collectible.CollectibleType.TreasureItem2,
				(Collectible.CollectedOn)Enum.Parse(typeof(Collectible.CollectedOn), "Level" + n + "Item" + k), root);
		}
		switch (n) {
			case 1: Level1Parts(root); break;
			case 2: Level2Parts(root); break;
			case 3: Level3Parts(root); break;
			case 4: Level4Parts(root); break;
			default: Level5Parts(root); break;
		}
	}

	static GameObject Ground(string name, Vector3 position, Vector2 size, Transform parent)
	{
		GameObject go = Solid(name, position, size, parent);
		go.AddComponent<Ferr2D_Path>();
		return go;
	}

	static GameObject Sprite(string name, Vector3 position, Transform parent, bool active = true)
	{
		GameObject go = Make(name, parent, active);
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	static Collectible Item(string name, Vector3 position, Collectible.CollectibleType type, Collectible.CollectedOn on, Transform parent)
	{
		Collectible c = Snack(name, position, type, parent);
		c.onType = on;
		c.mRotateAmount = new Vector3(0, 4, 0);
		c.mBobAmount = 0.2f;
		c.mItemSprite = new Sprite(name + "_on");
		c.mOffSprite = new Sprite(name + "_off");
		return c;
	}

	static void MakeCheckpoint(string name, float x, Transform parent)
	{
		Box(name, new Vector3(x, 3, 0), new Vector2(2, 6), parent).AddComponent<Checkpoint>();
	}

	static LockedDoor TreasureDoor(string name, float x, int key, Transform parent)
	{
		GameObject go = LockBoxes(name, new Vector3(x, 2, 0), parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("treasure_door");
		go.AddComponent<Animator>();
		LockedDoor door = go.AddComponent<LockedDoor>();
		door.mTreasureKey1 = key == 1;
		door.mTreasureKey2 = key == 2;
		door.mShowIcon = true;
		door.mHintIcon = new Sprite(HandItems[key - 1]);
		door.mScoobyIcon = new Sprite("icon_treasure_key" + key);
		door.mHintScale = 1;
		door.mPositionOffsetForObject = new Vector3(0, 0.5f, 0);
		door.mRotation = new Vector3(0, 0, 90);
		door.mScale = new Vector3(0.5f, 0.5f, 0.5f);
		door.mFreezeTimer = 2.5f;
		return door;
	}

	// A locked door's boxes: first the solid one (the one the scripts disable to open it), then a wider trigger for the approach.
	static GameObject LockBoxes(string name, Vector3 position, Transform parent)
	{
		GameObject go = Box(name, position, new Vector2(2, 4), parent, false);
		BoxCollider2D approach = go.AddComponent<BoxCollider2D>();
		approach.size = new Vector2(4, 4);
		approach.isTrigger = true;
		return go;
	}

	static LockedDoor BossDoor(string name, float x, Transform parent)
	{
		GameObject go = LockBoxes(name, new Vector3(x, 2, 0), parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("boss_door");
		go.AddComponent<Animator>();
		LockedDoor door = go.AddComponent<LockedDoor>();
		door.mKey = true;
		door.mShowIcon = true;
		door.mHintIcon = new Sprite("BossKey");
		door.mScoobyIcon = new Sprite("icon_boss_key");
		door.mHintScale = 1;
		return door;
	}

	static T MakeDoor<T>(string name, Vector3 position, Transform parent, bool trigger = true) where T : Door
	{
		GameObject go = trigger ? Box(name, position, new Vector2(2, 4), parent) : Make(name, parent);
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("door");
		T door = go.AddComponent<T>();
		door.mUpArrow = new Sprite("btn_arrow_up");
		door.mUpJoystick = new Sprite("btn_joystick_up");
		return door;
	}

	static void Tutorial(string name, float x, string tag, Transform parent)
	{
		Box(name, new Vector3(x, 3, 0), new Vector2(1, 6), parent).AddComponent<TutorialTrigger>().mStringTag = tag;
	}

	static GameObject Bones(string name, params string[] parts)
	{
		GameObject go = Make(name);
		foreach (string part in parts) {
			GameObject p = Sprite(part, Vector3.zero, go.transform);
			p.AddComponent<Rigidbody2D>().gravityScale = 0;
			p.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		}
		Engine.MakePrefab(go);
		go.AddComponent<AudioSource>().clip = new AudioClip(name);
		ExplodeBones blast = go.AddComponent<ExplodeBones>();
		blast.mXRange = new Vector2(2, 4);
		blast.mYRange = new Vector2(3, 6);
		blast.mBlastForce = 40;
		blast.mGravityScale = 1;
		blast.mTorqueRange = new Vector2(-50, 50);
		return go;
	}

	// An enemy body: a trigger box on a body without gravity, as the scripts move it themselves.
	static GameObject Enemy(string name, Vector3 position, Vector2 size, Transform parent)
	{
		GameObject go = Make(name, parent, false);
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = true;
		return go;
	}

	static Movement Patrol(GameObject go, float speed, float range)
	{
		Movement m = go.AddComponent<Movement>();
		m.mMoveType = Movement.move.patrol;
		m.mMoveSpeed = speed;
		m.mMoveDistance = new Vector2(-range, range);
		m.mAttackRange = 2.5f;
		return m;
	}

	// The enemy's weapon: its swing turns the hurt box on and off (the attack clip's events).
	static void EnemyWeapon(GameObject go, Movement m)
	{
		GameObject weapon = Box("EnemyWeapon", go.transform.position + new Vector3(0, 0.5f, 0), new Vector2(4, 1.5f), go.transform);
		weapon.AddComponent<Hurt>();
		m.mWeaponCollider = weapon.GetComponent<BoxCollider2D>();
		m.mWeaponCollider.enabled = false;
		Animator anim = go.GetComponent<Animator>();
		anim.AddEvent("Attack", 0.4f, "TurnOnWeaponCollider");
		anim.AddEvent("Attack", 1f, "AttackFinished");
	}
}
