// Host side: plays the part of Unity's scene files for Level1..Level5: each level's own parts from x=90 to x=300 (see Scenes.Parts.cs for the parts every level has).
// Level1: tutorials (treasure door, map, mobile jump/attack markers), patrolling skeleton (bones blast), spikes, doors "DoorA"/"DoorB", gate, boss door.
// Level2: projector ghost, trampoline, one-way and breaking platforms, homing skull, eyes, secret wall; treasure door 2 drips and raises a pad.
// Level3: robot (smokes), spinning axe, switch + gate + hint camera, switch + sliding platform, bridge builder, crank-wheel builder (treasure key 2), gear, flames, UI placement probe.
// Level4: elevator transition, elevators (pausing, resting/resetting, stopping at the top) with Scooby zones, crusher, beam, performance toggles.
// Level5: "DraculaDoor" (leads to "DraculaRoomEntrance", which the boss setup may move), secret wall, spinning blade, brazier, rising lava from x=250.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Every part goes under root at a world position; ground tops out at y=0, so a part h high
	/// centred at y=h/2 stands on it.
	/// </summary>
	static void Level1Parts(Transform root)
	{
		// At x=47 this trigger sits between treasure key 1 (x=42) and TreasureDoor1 (x=50), which
		// AddLevelParts places.
		Tutorial("TreasureDoorTutorial", 47, "treasure1DoorTutorial", root);
		Tutorial("MapTutorial", 90, "mapTutorial", root);
		// Box makes a 1 by 4 trigger centred at y=2, covering y 0 to 4; the marker is told apart
		// only by its tag.
		Box("JumpMarker", new Vector3(94, 2, 0), new Vector2(1, 4), root).tag = "Jump";
		Box("AttackMarker", new Vector3(97, 2, 0), new Vector2(1, 4), root).tag = "Attack";

		// Enemy returns the body inactive; it is configured first and switched on only at the end.
		GameObject skeleton = Enemy("Skeleton", new Vector3(110, 1, 0), new Vector2(1.2f, 2), root);
		Hazard h = skeleton.AddComponent<Hazard>();
		h.mDamage = 25;
		h.mDeathPrefab = Bones("SkeletonBones", "Skull", "Ribs", "Femur");
		// Patrol(skeleton, 2, 4) gives speed 2 and mMoveDistance (-4, 4); EnemyWeapon needs that
		// Movement to hand it the weapon collider.
		EnemyWeapon(skeleton, Patrol(skeleton, 2, 4));
		skeleton.SetActive(true);

		// 3 by 1 at y=0.5 spans y 0 to 1, resting on the ground.
		Box("Spikes", new Vector3(130, 0.5f, 0), new Vector2(3, 1), root).AddComponent<Hurt>();

		Door a = MakeDoor<Door>("DoorA", new Vector3(150, 2, 0), root);
		// The 1-thick ledge centred at y=9.5 has its top at 10, exactly where DoorB's 4-high box,
		// centred at y=12, begins.
		Ground("DoorLedge", new Vector3(170, 9.5f, 0), new Vector2(8, 1), root);
		Door b = MakeDoor<Door>("DoorB", new Vector3(170, 12, 0), root);
		// The links are set both ways, after both doors exist, so each door leads to the other.
		a.mOtherDoorTransform = b.transform;
		b.mOtherDoorTransform = a.transform;

		GameObject gate = Box("MuseumGate", new Vector3(200, 2, 0), new Vector2(2, 4), root);
		gate.AddComponent<Animator>();
		gate.AddComponent<OpenDoor>();
		// Follows Checkpoint1 at x=34, which AddLevelParts adds to every level.
		MakeCheckpoint("Checkpoint2", 230, root);
		// At x=285 the boss door stands 15 short of the ground's right end at x=300.
		BossDoor("BossDoor", 285, root);
	}

	static void Level2Parts(Transform root)
	{
		// Built without a parent and turned into a prefab once its children exist; the ghost's
		// Hazard keeps it as mDeathEffectPrefab.
		GameObject effect = Make("ProjectorEffect");
		effect.AddComponent<BoxCollider2D>().isTrigger = true;
		DeathEffect de = effect.AddComponent<DeathEffect>();
		de.mEffectType = DeathEffect.EffectType.Project;
		de.mProjectorLight = Sprite("Light", Vector3.zero, effect.transform).transform;
		de.mProjectorGlow = Sprite("Glow", Vector3.zero, effect.transform);
		de.mProjectorPoof = Sprite("Poof", Vector3.zero, effect.transform, false);
		de.mProjectorPoof.AddComponent<AudioSource>().clip = new AudioClip("poof");
		Engine.MakePrefab(effect);
		GameObject ghost = Enemy("Ghost", new Vector3(100, 2, 0), new Vector2(1.5f, 2.5f), root);
		// Kinematic on top of the zero gravity Enemy gives, so only scripts move the ghost.
		ghost.GetComponent<Rigidbody2D>().isKinematic = true;
		// Make puts the child at the ghost's origin; the world position then places it 4 right of
		// and 3 above the ghost at (100, 2).
		Make("PositionForProjector", ghost.transform).transform.position = new Vector3(104, 5, 0);
		Movement bob = ghost.AddComponent<Movement>();
		bob.mMoveType = Movement.move.bob;
		bob.mBob = true;
		bob.mBobSpeed = 2;
		bob.mBobDistance = 0.02f;
		Hazard h = ghost.AddComponent<Hazard>();
		h.mDamage = 25;
		h.mDeathEffectPrefab = effect;
		ghost.SetActive(true);

		// 0.5 high at y=0.25, the trampoline lies flush on the ground with its top at y=0.5.
		GameObject tramp = Box("Trampoline", new Vector3(120, 0.25f, 0), new Vector2(2, 0.5f), root);
		tramp.AddComponent<Animator>();
		Trampoline t = tramp.AddComponent<Trampoline>();
		t.mVerticleForce = 1;
		t.mHorizontalForce = 0.5f;
		t.mRepositionOffset = new Vector3(0, 0.6f, 0);

		Solid("OneWayPlatform", new Vector3(135, 2, 0), new Vector2(4, 0.5f), root).AddComponent<Platform>();
		// Box with trigger and active false gives a solid, inactive collider; Box sets no layer,
		// so GroundLayer is set by hand.
		GameObject breaking = Box("BreakingPlatform", new Vector3(145, 2, 0), new Vector2(4, 0.5f), root, false, false);
		breaking.layer = GroundLayer;
		breaking.AddComponent<Rigidbody2D>().isKinematic = true;
		Platform p = breaking.AddComponent<Platform>();
		p.fallAndBreak = true;
		// The rubble waits inactive near the ground (y=0.3), under the platform at y=2.
		p.objectOnBreak = Sprite("PlatformRubble", new Vector3(145, 0.3f, 0), root, false);
		breaking.SetActive(true);

		GameObject skull = Enemy("HomingSkull", new Vector3(165, 3, 0), new Vector2(1, 1), root);
		LivingObject lo = skull.AddComponent<LivingObject>();
		lo.mActivateOnDistance = true;
		lo.mActivationDistance = 8;
		lo.mMoveToOnActivation = new Vector3(0, 2, 0);
		lo.mHomeInOnPlayer = true;
		lo.mMoveSpeed = 400;
		lo.mRotate = true;
		lo.mRotateSpeed = 15;
		lo.mSpinTime = 1;
		lo.mDeactivateOnFerrCollision = true;
		// Prefab with kill 1 gives a ParticleSystem prefab whose copies carry a 1-second
		// KillScript.
		lo.mParticleSystem = Prefab("SkullDust", 1, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		lo.spriteChangeOnActivate = new Sprite("skull_angry");
		lo.glow = Make<ParticleSystem>("Glow", skull.transform);
		skull.AddComponent<Hazard>().mDamage = 25;
		skull.SetActive(true);

		Sprite("GhostEyes", new Vector3(180, 4, 0), root).AddComponent<LookAtTarget>();
		SecretWall("SecretWall", 200, root);
		MakeCheckpoint("Checkpoint2", 220, root);
		Box("Thorns", new Vector3(240, 0.5f, 0), new Vector2(3, 1), root).AddComponent<Hurt>();
	}

	// Level2's second treasure door: water drips, then a pad grows that the player can stand on.
	static void DripDoor(LockedDoor door, float x, Transform root)
	{
		door.ps = Make<ParticleSystem>("FX_drip", door.transform);
		// AddLevelParts passes x+10 with x=62, so the pad sits at (72, 3), 2 right of
		// TreasureDoor2 at x=70.
		GameObject pad = Sprite("DripPad", new Vector3(x, 3, 0), root, false);
		pad.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		pad.layer = GroundLayer;
		PolygonCollider2D poly = pad.AddComponent<PolygonCollider2D>();
		// A flat 1 by 0.2 rectangle in the pad's local units; with the ground layer it can be
		// stood on once enabled.
		poly.points = new Vector2[] { new Vector2(-0.5f, -0.1f), new Vector2(0.5f, -0.1f), new Vector2(0.5f, 0.1f), new Vector2(-0.5f, 0.1f) };
		poly.enabled = false;
		door.mGameObjectToTurnOn = pad;
		door.mTweenGameObject = true;
		door.mParticleEffect = Prefab("Splash", 1, typeof(ParticleSystem));
	}

	/// <summary>
	/// A 2 by 6 trigger at y=3 covering y 0 to 6; FadeTerrain gets the MeshRenderer of its WallMesh
	/// child.
	/// </summary>
	static void SecretWall(string name, float x, Transform root)
	{
		GameObject wall = Box(name, new Vector3(x, 3, 0), new Vector2(2, 6), root);
		GameObject mesh = Make("WallMesh", wall.transform);
		wall.AddComponent<FadeTerrain>().mMr = mesh.AddComponent<MeshRenderer>();
	}

	static void Level3Parts(Transform root)
	{
		GameObject robot = Enemy("Robot", new Vector3(100, 1, 0), new Vector2(1.5f, 2), root);
		// Unlike the ghost's standalone prefab, the robot's death effect is this inactive child
		// with particles and a Robot-type DeathEffect.
		GameObject smoke = Make("RobotSmoke", robot.transform, false);
		smoke.AddComponent<ParticleSystem>();
		DeathEffect de = smoke.AddComponent<DeathEffect>();
		de.mEffectType = DeathEffect.EffectType.Robot;
		de.mDeathExplosionPrefab = Bones("RobotScrap", "Gear", "Spring", "Bolt");
		Hazard h = robot.AddComponent<Hazard>();
		h.mDamage = 25;
		h.mDeathEffectPrefab = smoke;
		// Speed 1.5 and mMoveDistance (-5, 5).
		EnemyWeapon(robot, Patrol(robot, 1.5f, 5));
		robot.SetActive(true);

		GameObject axe = Enemy("SpinningAxe", new Vector3(120, 6, 0), new Vector2(1, 1), root);
		SpinningAxe sa = axe.AddComponent<SpinningAxe>();
		sa.mActivateOnDistance = true;
		sa.mActivationDistance = 10;
		sa.mMoveToOnActivation = new Vector3(0, 1, 0);
		sa.mMoveSpeed = 500;
		sa.mRotate = true;
		sa.mSpinTime = 1;
		sa.mParticleSystem = Prefab("AxeDust", 1, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		sa.mSoundWhenHitGround = new AudioClip[] { new AudioClip("axe_hit") };
		axe.SetActive(true);

		// LockBoxes gives a solid 2 by 4 box plus a 4 by 4 approach trigger; the gate's LockedDoor
		// has no key flags and goes to GateSwitch.
		GameObject gate = LockBoxes("SwitchGate", new Vector3(150, 2, 0), root);
		gate.AddComponent<SpriteRenderer>().sprite = new Sprite("gate");
		gate.AddComponent<Animator>();
		LockedDoor gateLock = gate.AddComponent<LockedDoor>();
		// Inactive, at z=-10 like the main camera, above the switch at x=140; its hint points lie
		// at the gate (150) and at 160.
		GameObject cam = Make("HintCamera", root, false);
		cam.transform.position = new Vector3(140, 3, -10);
		cam.AddComponent<Camera>().orthographicSize = 7;
		Make("HintPoint1", cam.transform).transform.position = new Vector3(150, 3, -10);
		Make("HintPoint2", cam.transform).transform.position = new Vector3(160, 3, -10);
		gateLock.camera = cam.AddComponent<HintCamera>();
		// MakeSwitch returns the switch already active, so its target is assigned after it is on.
		MakeSwitch("GateSwitch", 140, root).mLockedDoor = gateLock;

		GameObject slider = Solid("SlidingPlatform", new Vector3(176, 4, 0), new Vector2(4, 0.5f), root);
		slider.AddComponent<SpriteRenderer>().sprite = new Sprite("platform");
		MakeSwitch("PlatformSwitch", 170, root).mTarget = slider;

		// With x=200 and 3 parts, loose parts lie at x 198.5, 200, 201.5 and built pieces at 204,
		// 206, 208 under "Built" at 206.
		ObjectBuilder bridge = Builder("BridgeBuilder", 200, 3, root);
		bridge.mEnableBoxCollider = true;
		// Child 1 is "Built" only because Builder makes "Parts" first; its 6 by 0.5 collider spans
		// x 203 to 209, over all built pieces.
		GameObject built = bridge.transform.GetChild(1).gameObject;
		built.layer = GroundLayer;
		built.AddComponent<BoxCollider2D>().size = new Vector2(6, 0.5f);
		built.GetComponent<BoxCollider2D>().enabled = false;
		// Builder returns the object inactive, so it is switched on only after these settings.
		bridge.gameObject.SetActive(true);
		MakeCheckpoint("Checkpoint2", 215, root);

		ObjectBuilder crank = Builder("CrankBuilder", 230, 3, root);
		crank.mRequireKey = true;
		// With three parts, the player's item is the last loose one, Part2 at x=231.5.
		crank.mLastIsKey = 1;
		crank.mPlayerItemName = new Sprite(HandItems[2]);
		crank.mPositionOffsetForObject = new Vector3(0, 1, 0);
		// Unlike the treasure doors (rotation 90, scale 0.5), the crank item is turned 180 and
		// kept at full size.
		crank.mRotation = new Vector3(0, 0, 180);
		crank.mScale = Vector3.one;
		crank.gameObject.SetActive(true);

		Sprite("Gear", new Vector3(250, 6, 0), root).AddComponent<Rotate>();
		GameObject flames = Make("Flames", root, false);
		flames.transform.position = new Vector3(260, 0, 0);
		// Three 1 by 2 flames at x 258, 260 and 262 go under the still inactive Flames, so the
		// toggle is set up before any is live.
		for (int i = 0; i < 3; i++) Box("Flame" + i, new Vector3(258 + 2 * i, 1, 0), new Vector2(1, 2), flames.transform).AddComponent<Hurt>();
		GameObjsToggle toggle = flames.AddComponent<GameObjsToggle>();
		toggle.mUseChildren = true;
		toggle.delay = 0.5f;
		toggle.cycleDelay = 1;
		flames.SetActive(true);

		GameObject probe = Make("PlacementProbe", root, false);
		probe.AddComponent<RectTransform>().position = new Vector3(960, 540, 10);
		UIPlacement place = probe.AddComponent<UIPlacement>();
		place.worldObjectToMove = Sprite("PlacedMarker", Vector3.zero, root);
		place.positionText = Make<Text>("PositionText", probe.transform);
		probe.SetActive(true);
	}

	/// <summary>
	/// A 1 by 2 trigger at (x, 1) spanning y 0 to 2; its Flip clip calls turnCameraOn at 0.5.
	/// </summary>
	static Switch MakeSwitch(string name, float x, Transform root)
	{
		GameObject go = Box(name, new Vector3(x, 1, 0), new Vector2(1, 2), root, true, false);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("switch");
		go.AddComponent<Animator>().AddEvent("Flip", 0.5f, "turnCameraOn");
		Switch s = go.AddComponent<Switch>();
		go.SetActive(true);
		return s;
	}

	// A builder: child 0 holds the loose parts (the last is the player's item when mLastIsKey), child 1 the built shape; returned inactive.
	static ObjectBuilder Builder(string name, float x, int parts, Transform root)
	{
		// A 4 by 4 trigger centred at y=2, inactive so the caller can finish it.
		GameObject go = Box(name, new Vector3(x, 2, 0), new Vector2(4, 4), root, true, false);
		Transform loose = Make("Parts", go.transform).transform;
		Transform built = Make("Built", go.transform).transform;
		built.position = new Vector3(x + 6, 4, 0);
		for (int i = 0; i < parts; i++) {
			Sprite("Part" + i, new Vector3(x - 1.5f + 1.5f * i, 0.3f, 0), loose);
			// Parts on both sides share the names Part0, Part1 and so on, told apart only by
			// parent.
			Make("Part" + i, built).transform.position = new Vector3(x + 4 + 2 * i, 4, 0);
		}
		ObjectBuilder b = go.AddComponent<ObjectBuilder>();
		b.mUpArrow = new Sprite("btn_arrow_up");
		b.mUpJoystick = new Sprite("btn_joystick_up");
		// At (x+4, 3) the camera target lies between the loose parts and the built shape, parented
		// to root, not the builder.
		b.mCameraTarget = Make(name + "CameraTarget", root).transform;
		b.mCameraTarget.position = new Vector3(x + 4, 3, 0);
		b.mDistanceCheck = 6;
		b.mBuildSpeed = 4;
		return b;
	}

	static void Level4Parts(Transform root)
	{
		foreach (GameObject prefab in CharacterPrefabs())
			Make("LighthouseGlow", prefab.transform).AddComponent<RepositionObject>();
		// With trigger false the door is a plain object with no collider; the ElevatorTransition
		// box at the same point carries the trigger.
		Door inside = MakeDoor<Door>("ElevatorDoor", new Vector3(100, 2, 0), root, false);
		inside.mOtherDoorTransform = Make("LighthouseInside", root).transform;
		inside.mOtherDoorTransform.position = new Vector3(125, 2, 0);
		Box("ElevatorTransition", new Vector3(100, 2, 0), new Vector2(2, 4), root).AddComponent<ElevatorTransition>().mDoor = inside;
		MakeCheckpoint("Checkpoint2", 128, root);

		// Elevators at x 140, 160, 180 rise 8, 10 and 12 to ledges centred at 145, 165, 185.
		Elevator e1 = MakeElevator("Elevator1", 140, 8, root);
		e1.mTime = 3;
		e1.mPauseOnSwitchDirection = true;
		e1.mPauseTime = 1.5f;
		e1.mPressed = true;
		e1.mGoingRight = true;
		Elevator e2 = MakeElevator("Elevator2", 160, 10, root);
		e2.mTime = 4;
		e2.mRestOnBottom = true;
		e2.mResetAfterExit = true;
		Elevator e3 = MakeElevator("Elevator3", 180, 12, root);
		e3.mTime = 4;
		e3.mDeactivateOnTop = true;
		// MakeElevator returns each inactive; the same array is activated here and handed to the
		// performance manager.
		Elevator[] all = { e1, e2, e3 };
		foreach (Elevator e in all) e.gameObject.SetActive(true);

		GameObject crusher = Box("Crusher", new Vector3(200, 1.5f, 0), new Vector2(2, 3), root);
		crusher.AddComponent<SpriteRenderer>().sprite = new Sprite("crusher");
		// The crusher's 2 by 3 box spans y 0 to 3 and starts disabled, next to its EnableCollider.
		crusher.GetComponent<BoxCollider2D>().enabled = false;
		crusher.AddComponent<Hurt>();
		crusher.AddComponent<EnableCollider>();
		Sprite("LighthouseBeam", new Vector3(210, 8, 0), root).AddComponent<EnableOnLoad>();

		PerformanceManager perf = Make<PerformanceManager>("PerformanceManager", root);
		perf.allElevators = System.Array.ConvertAll(all, e => e.gameObject);
		Transform panel = Make("PerformancePanel", root).transform;
		string[] buttons = { "ToggleElevators", "ToggleElevatorSounds", "ToggleElevatorScripts" };
		for (int i = 0; i < buttons.Length; i++) {
			// A C# for loop shares one i, so capturing it would give every button 3; the copy
			// keeps 0, 1 and 2 for the three toggles.
			int which = i;
			MakeButton(buttons[i], panel, () => perf.ToggleObjects(which));
		}
	}

	// An elevator sunk in the ground (its top level with it) that rises by `height` to a ledge on its right; returned inactive.
	static Elevator MakeElevator(string name, float x, float height, Transform root)
	{
		GameObject go = Make(name, root, false);
		// The deck is 0.5 thick, so a centre at y=-0.25 puts its top at 0, flush with the ground.
		go.transform.position = new Vector3(x, -0.25f, 0);
		go.layer = GroundLayer;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("elevator");
		go.AddComponent<PolygonCollider2D>().points = new Vector2[] { new Vector2(-2, -0.25f), new Vector2(2, -0.25f), new Vector2(2, 0.25f), new Vector2(-2, 0.25f) };
		go.AddComponent<AudioSource>().clip = new AudioClip("elevator_loop");
		Make("Bottom", go.transform);
		// Bottom stays at the start centre y=-0.25 and Top is at height-0.25, so the deck rises
		// exactly height; for Elevator1 its top ends at 8.
		Make("Top", go.transform).transform.position = new Vector3(x, height - 0.25f, 0);
		// A 4 by 2.5 trigger spanning y 0.25 to 2.75, just above the deck, made a child of the
		// elevator.
		GameObject zone = Box("ScoobyZone", new Vector3(x, 1.5f, 0), new Vector2(4, 2.5f), go.transform);
		zone.AddComponent<ParentScooby>();
		// Centred at x+5 and 6 wide, the ledge runs x+2 to x+8, from the deck's right edge; 1
		// thick at height-0.5, its top is at height.
		Ground(name + "Ledge", new Vector3(x + 5, height - 0.5f, 0), new Vector2(6, 1), root);
		return go.AddComponent<Elevator>();
	}

	static GameObject[] CharacterPrefabs()
	{
		// GameManager.instance must exist before any level is set up; the prefabs come in a fixed
		// order of four.
		GameManager gm = GameManager.instance;
		return new GameObject[] { gm.mShaggyPrefab, gm.mVelmaPrefab, gm.mFredPrefab, gm.mDaphnePrefab };
	}

	static void Level5Parts(Transform root)
	{
		DraculaDoor dracula = MakeDoor<DraculaDoor>("DraculaDoor", new Vector3(100, 2, 0), root);
		dracula.gameObject.AddComponent<Animator>();
		dracula.mDoor = Sprite("DoorLeaf", new Vector3(100, 2, 0), dracula.transform);
		dracula.m_soundDoorOpen1 = new AudioClip[] { new AudioClip("dracula_door_creak") };
		dracula.m_soundDoorOpen2 = new AudioClip[] { new AudioClip("dracula_door_unlock") };
		dracula.m_soundDoorOpen3 = new AudioClip[] { new AudioClip("dracula_door_slam") };
		// At x=520 the entrance lies beyond the parts ground, which ends at x=300.
		dracula.mOtherDoorTransform = Make("DraculaRoomEntrance", root).transform;
		dracula.mOtherDoorTransform.position = new Vector3(520, 2, 0);

		SecretWall("SecretWall", 115, root);

		GameObject blade = Enemy("SpinningBlade", new Vector3(125, 3, 0), new Vector2(1.5f, 1.5f), root);
		Movement bob = blade.AddComponent<Movement>();
		bob.mMoveType = Movement.move.bob;
		bob.mBob = true;
		bob.mBobSpeed = 3;
		bob.mBobDistance = 0.05f;
		// The bob is configured but left disabled; LivingObject, with mInitMovementOnActive, is
		// added next.
		bob.enabled = false;
		LivingObject lo = blade.AddComponent<LivingObject>();
		lo.mRotate = true;
		lo.mRotateSpeed = 12;
		lo.mSpinTime = 1;
		lo.mInitMovementOnActive = true;
		blade.SetActive(true);

		MakeCheckpoint("Checkpoint2", 140, root);
		Box("Brazier", new Vector3(160, 0.5f, 0), new Vector2(2, 1), root).AddComponent<Hurt>();

		// 50 by 20 at (275, -25) spans x 250 to 300 and y -35 to -15; the 1 by 6 trigger at x=250
		// sits at its left edge.
		GameObject lava = Box("Lava", new Vector3(275, -25, 0), new Vector2(50, 20), root);
		lava.AddComponent<SpriteRenderer>().sprite = new Sprite("lava");
		lava.AddComponent<KillVolume>();
		LavaTrigger trigger = Box("LavaTrigger", new Vector3(250, 3, 0), new Vector2(1, 6), root).AddComponent<LavaTrigger>();
		trigger.mLava = lava;
		// CheckPointManager.instance must already exist when Level5 is set up.
		CheckPointManager.instance.mLava = trigger;
	}
}
