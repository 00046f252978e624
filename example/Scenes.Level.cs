// Host side: plays the part of Unity's scene file for Level1..Level5 (the shared level core: managers, HUD, player, Scooby, camera).
// Layout: ground top at y=0; player spawns at x=0 on the ground; core in x [-10, 20] (first snack "ScoobySnack 0" at x=3, boss key parts "BossKeyParts" at x=-6); the level parts (AddLevelParts, Scenes.Parts.cs) in x [20, 300] on their own ground; the boss room (AddBoss, Scenes.Bosses.cs) at x >= 400 with its own floor. Core objects: "GameManager" (GameManager, InventoryManager, CheckPointManager [instance set before AddLevelParts/AddBoss run], AudioSource), "SoundManager", "Player" (holder; the character "Shaggy"/"Velma"/"Fred"/"Daphne" is spawned as its child at Start), "Scooby", "Main Camera" (Camera2DFollow; children "ForegroundCamera" [index 0], "MapCamera", "WipeCamera", "EndGameMask", "EndGameBlackScreen"), "ZoomedOutPosition", "UI" (the HUD, GameManager.mUI; newspaper at UI/CanvasUINewspaper/ImageNewspaper), "Ground". Ground layer 12, player layer 9.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// GroundLayer is the layer every Solid box gets, and the bit both Character.whatIsGround and
	/// Scooby.mGroundMask test (1 &lt;&lt; 12 = 4096), so changing it moves all three together;
	/// PlayerLayer is given to each character prefab.
	/// </summary>
	const int GroundLayer = 12, PlayerLayer = 9;

	// A ground/wall box centred at position; its top is at position.y + size.y / 2.
	static GameObject Solid(string name, Vector3 position, Vector2 size, Transform parent = null)
	{
		// Differs from a plain Box only by the layer; example: "Ground" below at (5, -0.5) size
		// (30, 1) spans x [-10, 20] with its top at y=0.
		GameObject go = Box(name, position, size, parent, false);
		go.layer = GroundLayer;
		return go;
	}

	/// <summary>
	/// Registers the scenes "Level1" to "Level5"; nothing is built until the engine runs a scene's
	/// callback.
	/// </summary>
	static void RegisterLevels()
	{
		for (int i = 1; i <= 5; i++) {
			// The copy is needed because a C# for loop shares one variable i across iterations;
			// lambdas capturing i would all see 6 after the loop.
			int n = i;
			Engine.RegisterScene("Level" + n, () => BuildLevel(n));
		}
	}

	/// <summary>
	/// Order matters: the HUD exists first so the managers can look up its fade image, the "Player"
	/// holder exists before the camera that follows it, and the managers are active before
	/// AddLevelParts and AddBoss run.
	/// </summary>
	static void BuildLevel(int n)
	{
		GameObject ui = BuildHud();

		// Built inactive so every component and field below is set before SetActive(true) turns it
		// on.
		GameObject managers = Make("GameManager", null, false);
		managers.AddComponent<AudioSource>().loop = true;
		GameManager gm = managers.AddComponent<GameManager>();
		managers.AddComponent<CheckPointManager>();
		InventoryManager inv = managers.AddComponent<InventoryManager>();
		gm.mUI = ui;
		gm.mAudioOn = new Sprite("btn_audio_on");
		gm.mAudioOff = new Sprite("btn_audio_off");
		// One fade Image is shared by GameManager and InventoryManager; the path must match the
		// "CanvasFade/Fade" nodes BuildHud makes at its end.
		gm.mFade = inv.mFade = ui.transform.FindChild("CanvasFade/Fade").GetComponent<Image>();
		gm.mShaggyPrefab = CharacterPrefab("Shaggy");
		gm.mVelmaPrefab = CharacterPrefab("Velma");
		gm.mFredPrefab = CharacterPrefab("Fred");
		gm.mDaphnePrefab = CharacterPrefab("Daphne");
		gm.mKeyParticleSnap = Prefab("KeyParticleSnap", 0, typeof(ParticleSystem));
		inv.mInGameKeyPrefab = KeyPrefab();
		// An empty holder; BuildCamera reads gm.player as its follow target, so this must run
		// before BuildCamera.
		gm.player = Make("Player");
		// The origin stands on the "Ground" box, whose top is y=0.
		gm.mPlayerSpawnPosition = Vector3.zero;
		managers.SetActive(true);

		GameObject sound = Make("SoundManager", null, false);
		SoundManager sm = sound.AddComponent<SoundManager>();
		sound.AddComponent<AudioSource>();
		sm.sourceMusicGame = Music("MusicGame", sound.transform);
		sm.sourceMusicBoss = Music("MusicBoss", sound.transform);
		// Every public SoundManager field of type AudioClip[] gets a one-clip array named after
		// the field minus its first two characters, so a field "mJump" would get clip "Jump"; a
		// one-letter name would make Substring(2) throw.
		foreach (FieldInfo f in typeof(SoundManager).GetFields())
			if (f.FieldType == typeof(AudioClip[]))
				f.SetValue(sm, new AudioClip[] { new AudioClip(f.Name.Substring(2)) });
		sound.SetActive(true);

		gm.mScooby = BuildScooby();
		BuildCamera(gm);

		// The wall at x=-10.5, 1 wide, has its inner face at x=-10, the ground's left end, and
		// spans y [-1, 11].
		Solid("Ground", new Vector3(5, -0.5f, 0), new Vector2(30, 1));
		Solid("WallLeft", new Vector3(-10.5f, 5, 0), new Vector2(1, 12));
		Snack("ScoobySnack 0", new Vector3(3, 1, 0), Collectible.CollectibleType.ScoobySnack);
		BossKeyParts("BossKeyParts", new Vector3(-6, 1.5f, 0));

		// AddBoss reads CheckPointManager.instance, which exists once the managers were switched
		// on above.
		AddLevelParts(n);
		AddBoss(n);
	}

	/// <summary>
	/// A trigger circle, so the player passes through and the Collectible reacts; it turns by
	/// mRotateAmount about the y axis and bobs by mBobAmount.
	/// </summary>
	static Collectible Snack(string name, Vector3 position, Collectible.CollectibleType type, Transform parent = null)
	{
		GameObject go = Sprite(name, position, parent);
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		Collectible col = go.AddComponent<Collectible>();
		col.type = type;
		col.mRotateAmount = new Vector3(0, 3, 0);
		col.mBobAmount = 0.1f;
		return col;
	}

	// The boss key parts: picked up, they build the key (child "ObjectBuilder": child 0 the loose parts, child 1 the key's shape) that flies to the HUD.
	static Collectible BossKeyParts(string name, Vector3 position)
	{
		Collectible keyParts = Snack(name, position, Collectible.CollectibleType.BossKey);
		// Inactive until its children and ObjectBuilder fields are set; "Parts" is made before
		// "KeyShape" so they are child 0 and child 1.
		GameObject builder = Make("ObjectBuilder", keyParts.transform, false);
		builder.AddComponent<BoxCollider2D>().enabled = false;
		Transform loose = Make("Parts", builder.transform).transform;
		Transform shape = Make("KeyShape", builder.transform).transform;
		for (int i = 0; i < 3; i++) {
			GameObject part = Make("KeyPart" + i, loose);
			// Loose parts sit in a row at x = -1, 0, 1 at half scale; their same-named shape parts
			// stack at y = -0.6, 0, 0.6.
			part.transform.localPosition = new Vector3(i - 1, 0, 0);
			part.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			part.AddComponent<SpriteRenderer>().sprite = new Sprite("key_part" + i);
			Make("KeyPart" + i, shape).transform.localPosition = new Vector3(0, 0.6f * (i - 1), 0);
		}
		ObjectBuilder b = builder.AddComponent<ObjectBuilder>();
		b.mShouldScale = true;
		// With mShouldScale on, the parts end at scale 1 from their starting 0.5.
		b.mKeyPartFinalScale = Vector3.one;
		b.mBuildSpeed = 20;
		b.mUpArrow = new Sprite("btn_arrow_up");
		builder.SetActive(true);
		Make("KeyPartsChest", keyParts.transform).AddComponent<SpriteRenderer>().sprite = new Sprite("key_parts_chest");
		return keyParts;
	}

	static AudioSource Music(string name, Transform parent)
	{
		AudioSource a = Make<AudioSource>(name, parent);
		a.clip = new AudioClip(name);
		// Each music source gets a looping clip named after the source, 120 long.
		a.clip.length = 120;
		a.loop = true;
		return a;
	}

	static void SetField(object o, string field, object value)
	{
		// Reaches public and private instance fields declared on the object's type; a misspelt
		// name makes GetField return null and the SetValue call throw.
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	static GameObject CharacterPrefab(string name)
	{
		// Each character is a prefab; GameManager spawns one under "Player" at Start.
		GameObject go = Engine.MakePrefab(new GameObject(name));
		go.layer = PlayerLayer;
		Make("GroundCheck", go.transform);
		Make("Icon", go.transform, false).AddComponent<SpriteRenderer>();
		GameObject weapon = Make("Weapon", go.transform, false);
		weapon.transform.localPosition = new Vector3(1, 1, 0);
		BoxCollider2D wc = weapon.AddComponent<BoxCollider2D>();
		wc.size = new Vector2(1.5f, 1.5f);
		wc.isTrigger = true;
		// The weapon is inactive at (1, 1) in front of the character with a 1.5 trigger box;
		// HideWeapon turns it off again.
		weapon.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject hand = Make("RightHand", go.transform);
		hand.transform.localPosition = new Vector3(0.5f, 1, 0);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<SkeletonAnimator>();
		Animator anim = go.AddComponent<Animator>();
		// The "attack" event at 0.4 calls HideWeapon, which AttackClip (added below) supplies on
		// the same object.
		anim.AddEvent("attack", 0.4f, "HideWeapon");
		anim.AddEvent("Lose", 1.5f, "GameOverRun");
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.gravityScale = 3;
		// A rectangle 0.8 wide and 2 tall standing on the pivot, so the pivot is at the feet.
		go.AddComponent<PolygonCollider2D>().points = new Vector2[] { new Vector2(-0.4f, 0), new Vector2(0.4f, 0), new Vector2(0.4f, 2), new Vector2(-0.4f, 2) };
		Character c = go.AddComponent<Character>();
		// Only layer 12 (Solid boxes) counts as ground; these fields are set by reflection.
		SetField(c, "whatIsGround", (LayerMask)(1 << GroundLayer));
		SetField(c, "jumpForce", 700f);
		SetField(c, "airControl", true);
		c.mWeapon = weapon;
		c.mRightHandTrans = hand.transform;
		// Five health sprites, e.g. "Shaggy_health0" to "Shaggy_health4".
		for (int i = 0; i < 5; i++) c.mHealthSprites.Add(new Sprite(name + "_health" + i));
		go.AddComponent<Platformer2DUserControl>();
		go.AddComponent<AttackClip>();
		return go;
	}

	static GameObject KeyPrefab()
	{
		GameObject key = Engine.MakePrefab(new GameObject("InGameKey"));
		key.AddComponent<SpriteRenderer>();
		Make<ParticleSystem>("KeyGlow", key.transform);
		Make<ParticleSystem>("KeyParticle", key.transform);
		return key;
	}

	static GameObject BuildScooby()
	{
		GameObject go = Make("Scooby");
		// One unit left of the player's spawn point.
		go.transform.position = new Vector3(-1, 0, 0.1f);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		Make("JoystickBackground", go.transform).AddComponent<SpriteRenderer>();
		Make("LeftLeg", go.transform).transform.localPosition = new Vector3(-0.5f, 0.2f, 0);
		Make("RightLeg", go.transform).transform.localPosition = new Vector3(0.5f, 0.2f, 0);
		GameObject hint = Make("HintIcon", go.transform);
		hint.AddComponent<SpriteRenderer>();
		Scooby s = go.AddComponent<Scooby>();
		// The hint sprite is the child object of "HintIcon", not a Sprite asset.
		s.mHintIconSprite = Make("HintIconSprite", hint.transform);
		s.mGroundMask = 1 << GroundLayer;
		s.mElevatorLerpTime = 0.5f;
		return go;
	}

	static void BuildCamera(GameManager gm)
	{
		// Inactive until Camera2DFollow has its target and offset.
		GameObject go = Make("Main Camera", null, false);
		go.tag = "MainCamera";
		// Starts where the follow would put it: spawn (0, 0) plus offset (0, 3), at z=-10.
		go.transform.position = new Vector3(0, 3, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 7;
		// Made first, so it is the camera's child 0.
		Make<Camera>("ForegroundCamera", go.transform).depth = 5;
		Camera map = Make<Camera>("MapCamera", go.transform);
		map.orthographic = true;
		map.orthographicSize = 40;
		map.enabled = false;
		// The map camera starts off, 1000 units to the side, with size 40 against the main view's
		// 7.
		map.transform.localPosition = new Vector3(1000, 0, 0);
		Camera wipe = Make<Camera>("WipeCamera", go.transform);
		wipe.orthographic = true;
		wipe.orthographicSize = 7;
		Make("EndGameMask", go.transform, false).AddComponent<SpriteRenderer>();
		Make("EndGameBlackScreen", go.transform, false).AddComponent<SpriteRenderer>();
		Camera2DFollow follow = go.AddComponent<Camera2DFollow>();
		follow.damping = 0.1f;
		follow.offset = new Vector3(0, 3, 0);
		follow.target = gm.player.transform;
		go.SetActive(true);
		// A separate marker at (150, 20, -10).
		Make("ZoomedOutPosition").transform.position = new Vector3(150, 20, -10);
		GameObject back = Make("Background", null, false);
		back.AddComponent<SpriteRenderer>();
		// The background tracks the camera along x only.
		CameraFollowBobby bobby = back.AddComponent<CameraFollowBobby>();
		bobby.objectToFollow = go;
		bobby.followX = true;
		back.SetActive(true);
	}

	static GameObject HudNode(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		// The RectTransform marks it as a HUD node; x and y are pixels of a 1920x1080 screen.
		GameObject go = Make(name, parent, active);
		go.AddComponent<RectTransform>();
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Image HudImage(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		Image i = HudNode(name, parent, x, y, active).AddComponent<Image>();
		i.sprite = new Sprite(name);
		return i;
	}

	static Button HudButton(string name, Transform parent, float x = 0, float y = 0)
	{
		return HudImage(name, parent, x, y).gameObject.AddComponent<Button>();
	}

	static Text HudText(string name, Transform parent, string text = "")
	{
		Text t = HudNode(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// Screen-space HUD in pixels of a 1920x1080 screen, under the paths GameManager.Start looks up.
	static GameObject BuildHud()
	{
		Transform ui = Make("UI").transform;

		Transform canvas = HudNode("CanvasUI", ui).transform;
		canvas.gameObject.AddComponent<CanvasGroup>();
		Transform nonBoss = HudNode("NonBossUI", canvas).transform;
		nonBoss.gameObject.AddComponent<CanvasGroup>();
		HudImage("ScoobySnack", nonBoss, 120, 960).gameObject.AddComponent<Button>();
		// FindChild gets the image just made; its "Text" child holds the count, starting at "0".
		HudText("Text", nonBoss.FindChild("ScoobySnack"), "0");
		HudImage("GoldenScoobySnacks", nonBoss, 120, 860);
		HudText("Text", nonBoss.FindChild("GoldenScoobySnacks"), "0");
		HudImage("Item1Off", nonBoss, 1560, 980);
		HudImage("Item1On", nonBoss, 1560, 980);
		HudImage("Item2Off", nonBoss, 1680, 980);
		HudImage("Item2On", nonBoss, 1680, 980);
		Transform health = HudNode("Health", canvas, 400, 980).transform;
		HudImage("CharacterBackground", health);
		HudImage("CharacterPortrait", health);
		Image fill = HudImage("HealthFill", health, 150, 0);
		fill.color = Color.green;
		HudImage("BossKeyBack", canvas, 1800, 980);
		Image key = HudImage("BossKey", canvas.FindChild("BossKeyBack"));
		key.gameObject.AddComponent<Button>();
		// The key slot starts fully transparent.
		key.color = new Color(1, 1, 1, 0);
		HudButton("PauseButton", canvas, 1840, 1040);
		HudImage("JoystickArrow", canvas, 200, 200, false);
		HudImage("BuildArrow", canvas, 960, 300, false);

		Transform map = HudNode("CanvasUIMap", ui).transform;
		map.gameObject.AddComponent<CanvasGroup>();
		HudButton("Map", map, 1800, 80).transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		HudImage("MapArrow", map, 1800, 200, false);

		Transform paper = HudNode("CanvasUINewspaper", ui).transform;
		Newspaper news = HudImage("ImageNewspaper", paper, 960, 540).gameObject.AddComponent<Newspaper>();
		news.headline = HudText("Headline", news.transform);
		news.article = HudText("Article", news.transform);
		news.image = HudImage("Image", news.transform);
		news.keySprites = new Sprite[6];
		// Six key sprites, "key_0" to "key_5".
		for (int i = 0; i < 6; i++) news.keySprites[i] = new Sprite("key_" + i);
		HudButton("ButtonLevelSelect", news.transform).onClick.AddListener(news.GoToLevelSelect);
		HudButton("ButtonClose", news.transform).onClick.AddListener(news.Close);

		// The pause and end-game canvases start inactive.
		Transform pause = HudNode("CanvasPause", ui, 0, 0, false).transform;
		HudButton("Play", pause, 960, 600);
		HudButton("Home", pause, 960, 450);
		HudButton("Audio", pause, 960, 300);

		Transform end = HudNode("CanvasEndGame", ui, 0, 0, false).transform;
		// y=1500 is above the 1080-pixel screen, so the end screen starts out of view.
		Transform screen = HudNode("EndGameScreen", end, 0, 1500).transform;
		HudText("ScoobySnackLabel", HudImage("ScoobySnackImage", screen, -200, -100).transform, "0");
		HudText("GoldenScoobySnackLabel", HudImage("GoldenScoobySnackImage", screen, 200, -100).transform, "0");
		HudNode("KeyTweenTarget1", screen, -300, 200);
		HudNode("KeyTweenTarget2", screen, 300, 200);
		HudButton("Restart", screen, -200, -350);
		HudButton("View Map", screen, 200, -350);
		HudImage("Icon", HudNode("Item1", screen, -150, -220).transform).color = new Color(0, 0, 0, 1);
		HudImage("Icon", HudNode("Item2", screen, 150, -220).transform).color = new Color(0, 0, 0, 1);
		Transform mask = HudNode("Mask", screen, 0, 150).transform;
		HudImage("BossMugShot", mask);
		HudImage("Bars", mask, 74, 0);

		Transform tut = HudNode("CanvasTutorial", ui).transform;
		tut.gameObject.AddComponent<CanvasGroup>();
		Transform box = HudImage("TutorialBox", HudNode("Tutorial", tut, 960, 540).transform).transform;
		Text tutText = HudText("Text", box);
		HudButton("X", tutText.transform, 300, 150);
		// The tutorial is hidden by scale zero, not by deactivation; the key pop-up below is
		// hidden the same way.
		box.parent.localScale = Vector3.zero;

		Transform keyCanvas = HudNode("CanvasKey", ui).transform;
		Transform popUp = HudImage("KeyPopUp", keyCanvas, 960, 540).transform;
		HudImage("Image", popUp);
		HudButton("X", popUp, 300, 200);
		popUp.localScale = Vector3.zero;

		GameObject controls = HudNode("CanvasUI_controlsTut", ui, 0, 0, false);
		controls.AddComponent<CanvasGroup>();
		controls.AddComponent<Animator>();

		Image fade = HudImage("Fade", HudNode("CanvasFade", ui).transform, 960, 540);
		// The fade starts as transparent black.
		fade.color = new Color(0, 0, 0, 0);
		return ui.gameObject;
	}
}

// Host side: plays the part of the characters' attack clip, which puts the weapon away at the end of the swing.
public class AttackClip : MonoBehaviour
{
	/// <summary>
	/// Called by the "attack" animation event; it needs a Character on the same object, which
	/// CharacterPrefab adds.
	/// </summary>
	void HideWeapon() { GetComponent<Character>().mWeapon.SetActive(false); }
}
