// Host side: plays the part of Unity's scene file for Map.
// Layout: world-space characters on a ground whose top is at y=-3: "Scooby" at x=-6.5, "Shaggy" "Fred" "Velma" "Daphne" (SelectCharacter 0..3)
// from x=-3 in steps of 2.2; the level is loaded once Scooby passes x=12 (off screen). "MapCanvas" (LevelSelectManager, CanvasGroup,
// AudioSource) in pixels: "CanvasStuff" (slides up for the character page) holds "LevelInfo" (portrait, jail bars, snack labels,
// treasures, "PlayButton", "BackButton", "LevelNLocked" signs), "Map" ("LevelNBtn", "LevelNUnlock" with its "KeyLocation",
// "LevelNTrail" dashes, "LevelSelected") and "Keys" ("Key1".."Key6", Key1..Key4 with an ObjectBuilder "KeyBuilder" as child 0;
// "MissingKey1".."MissingKey5"); "CharacterSelect/CharacterBackButton" is the character page's back button.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The map's characters and Scooby stand on their own layer, which (as in the project's collision matrix) does not collide with itself.
	const int MapActorLayer = 8;

	/// <summary>
	/// Builds the map scene: rain, ground and world-space characters first, then an inactive
	/// MapCanvas whose LevelSelectManager fields are all wired before the canvas is activated at
	/// the end.
	/// </summary>
	static void RegisterMap()
	{
		Engine.RegisterScene("Map", () => {
			MainCamera();

			GameObject rain = Make("Rain");
			AudioSource rainSound = rain.AddComponent<AudioSource>();
			rainSound.clip = new AudioClip("rain");
			// The rain loops from the start but is silent at volume 0.
			rainSound.loop = true;
			rainSound.volume = 0f;

			// Scooby starts at x=-6.5 and must run past the standing characters to x=12; with
			// collisions inside this layer ignored, the characters don't block him.
			Physics2D.IgnoreLayerCollision(MapActorLayer, MapActorLayer);
			// The ground's center is at y=-3.5 and its height is 1, so its top is at y=-3; its
			// width of 40 spans x from -17 to 23.
			Box("Ground", new Vector3(3, -3.5f, 0), new Vector2(40, 1), null, false);
			string[] names = { "Shaggy", "Fred", "Velma", "Daphne" };
			GameObject[] chars = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				// The characters stand at x = -3, -0.8, 1.4 and 3.6 and drop onto the ground;
				// mCharNum 0..3 follows the order of names and matches the mShaggy..mDaphne fields
				// below.
				chars[i] = MapActor(names[i], new Vector3(-3 + 2.2f * i, -2, 0), new Vector2(1, 2));
				chars[i].AddComponent<SelectCharacter>().mCharNum = i;
			}
			GameObject scooby = MapActor("Scooby", new Vector3(-6.5f, -2.4f, 0), new Vector2(1.6f, 1.2f));

			// Kept inactive until map.SetActive(true) at the end, so LevelSelectManager's fields
			// are all set when it activates.
			GameObject map = Make("MapCanvas", null, false);
			map.AddComponent<CanvasGroup>();
			GraphicRaycaster gr = map.AddComponent<GraphicRaycaster>();
			map.AddComponent<AudioSource>();
			LevelSelectManager lsm = map.AddComponent<LevelSelectManager>();
			lsm.mShaggy = chars[0]; lsm.mFred = chars[1]; lsm.mVelma = chars[2]; lsm.mDaphne = chars[3]; lsm.mScooby = scooby;
			lsm.mRain = rain;
			lsm.mGR = gr;

			Transform stuff = Make("CanvasStuff", map.transform).transform;
			lsm.mCanvasStuff = stuff.gameObject;
			Transform info = Make("LevelInfo", stuff).transform;
			info.localPosition = new Vector3(0, 380, 0);
			lsm.mLevelInfoCanvas = info.gameObject;
			lsm.mBadGuyBackground = Make<Image>("BadGuyBackground", info);
			lsm.mBadGuyPortrait = Make<Image>("BadGuyPortrait", info);
			lsm.mJailBars = Make("JailBars", info);
			lsm.mScoobySnacksLabel = Make<Text>("ScoobySnacksLabel", info);
			lsm.mGoldenScoobySnacksLabel = Make<Text>("GoldenScoobySnacksLabel", info);
			lsm.mTreasureItem1 = Make<Image>("TreasureItem1", info);
			lsm.mTreasureItem2 = Make<Image>("TreasureItem2", info);
			// PlayButton opens the character page, and BackButton and ClearPlayerPrefsButton call
			// the manager's methods of the same names.
			lsm.mPlayButton = MakeButton("PlayButton", info, lsm.showCharacterSelect).gameObject;
			MakeButton("BackButton", info, lsm.LevelSelectBack);
			MakeButton("ClearPlayerPrefsButton", info, lsm.ClearPlayerPrefs);
			lsm.mLevel2LockedImage = Make("Level2Locked", info);
			lsm.mLevel3LockedImage = Make("Level3Locked", info);
			lsm.mLevel4LockedImage = Make("Level4Locked", info);
			lsm.mLevel5LockedImage = Make("Level5Locked", info);

			lsm.mLevel1Sprite = new Sprite("Mummy"); lsm.mLevel1SpriteCompleted = new Sprite("MummyJailed"); lsm.mLevel1Background = new Sprite("Level1Background");
			lsm.mLevel2Sprite = new Sprite("SwampMonster"); lsm.mLevel2SpriteCompleted = new Sprite("SwampMonsterJailed"); lsm.mLevel2Background = new Sprite("Level2Background");
			lsm.mLevel3Sprite = new Sprite("HeadlessHorseman"); lsm.mLevel3SpriteCompleted = new Sprite("HeadlessHorsemanJailed"); lsm.mLevel3Background = new Sprite("Level3Background");
			lsm.mLevel4Sprite = new Sprite("Zombie"); lsm.mLevel4SpriteCompleted = new Sprite("ZombieJailed"); lsm.mLevel4Background = new Sprite("Level4Background");
			lsm.mLevel5Sprite = new Sprite("BlackKnight"); lsm.mLevel5SpriteCompleted = new Sprite("BlackKnightJailed"); lsm.mLevel5Background = new Sprite("Level5Background");
			// Adds the treasure sprites Treasure1..Treasure10 in order.
			for (int i = 1; i <= 10; i++)
				lsm.TreasureSprites.Add(new Sprite("Treasure" + i));
			lsm.mTreasureNotCollectedColor = new Color(0, 0, 0, 0.5f);
			lsm.mDashColor = new Color(1, 1, 1, 1);

			Transform mapT = Make("Map", stuff).transform;
			// The button positions in canvas pixels run left to right and alternate down and up.
			Vector3[] spots = { new Vector3(-700, -250, 0), new Vector3(-350, 100, 0), new Vector3(0, -150, 0), new Vector3(350, 150, 0), new Vector3(700, -100, 0) };
			GameObject[] buttons = new GameObject[5], trails = new GameObject[5];
			Animator[] unlocks = new Animator[5];
			for (int i = 0; i < 5; i++) {
				string level = "Level" + (i + 1);
				// level is declared inside the loop, so each lambda captures its own "LevelN"
				// rather than the last value.
				Button b = MakeButton(level + "Btn", mapT, () => lsm.SelectLevel(level));
				b.transform.position = spots[i];
				buttons[i] = b.gameObject;
				unlocks[i] = Make<Animator>(level + "Unlock", mapT);
				// Each unlock marker sits 60 px above its button, with its KeyLocation 40 px to
				// the left; mKeyLocations receives the five locations in level order.
				unlocks[i].transform.position = spots[i] + new Vector3(0, 60, 0);
				Transform location = Make("KeyLocation", unlocks[i].transform).transform;
				location.localPosition = new Vector3(-40, 0, 0);
				lsm.mKeyLocations.Add(location);
				// Level1 has no trail, so trails[0] stays null and mLevel1Trail is never set.
				if (i == 0)
					continue;
				trails[i] = Make(level + "Trail", mapT);
				for (int d = 1; d <= 4; d++)
					Make<Image>("Dash" + d, trails[i].transform).transform.position = Vector3.Lerp(spots[i - 1], spots[i], d / 5f);
			}
			lsm.mLevel1Btn = buttons[0]; lsm.mLevel2Btn = buttons[1]; lsm.mLevel3Btn = buttons[2]; lsm.mLevel4Btn = buttons[3]; lsm.mLevel5Btn = buttons[4];
			lsm.mLevel1Unlock = unlocks[0]; lsm.mLevel2Unlock = unlocks[1]; lsm.mLevel3Unlock = unlocks[2]; lsm.mLevel4Unlock = unlocks[3]; lsm.mLevel5Unlock = unlocks[4];
			lsm.mLevel2Trail = trails[1]; lsm.mLevel3Trail = trails[2]; lsm.mLevel4Trail = trails[3]; lsm.mLevel5Trail = trails[4];
			lsm.mLevelSelectedGO = Make("LevelSelected", mapT);

			Transform keys = Make("Keys", stuff).transform;
			keys.localPosition = new Vector3(800, -420, 0);
			// Key1..Key6 start inactive; Key1..Key4 get KeyBuilders for parts 2..5, and only
			// MissingKey1..MissingKey5 are made.
			for (int i = 0; i < 6; i++) {
				GameObject key = Make("Key" + (i + 1), keys, false);
				if (i < 4)
					KeyBuilder(key.transform, i + 2);
				lsm.mKeys.Add(key);
				if (i < 5)
					lsm.mMissingKeys.Add(Make("MissingKey" + (i + 1), keys, false));
			}
			lsm.mKeyParticleSnap = Prefab("KeyParticleSnap", 0);

			// CharacterSelect is a direct child of MapCanvas rather than CanvasStuff, so its back
			// button does not move with CanvasStuff.
			Button charBack = MakeButton("CharacterBackButton", Make("CharacterSelect", map.transform).transform, lsm.LevelSelectBack);
			charBack.transform.localPosition = new Vector3(-860, 440, 0);
			lsm.mBackButton = charBack.gameObject;

			lsm.mClick = new AudioClip("click"); lsm.mPageTurn = new AudioClip("pageTurn"); lsm.mJumpSound = new AudioClip("jump");
			lsm.mTrailSound = new AudioClip("trail"); lsm.mLevelUnlocked = new AudioClip("levelUnlocked"); lsm.mKeySnap = new AudioClip("keySnap");
			lsm.mKeyMoving = new AudioClip("keyMoving"); lsm.mKeyContact = new AudioClip("keyContact"); lsm.mKeyRattle = new AudioClip("keyRattle");
			lsm.mKeyExplosion = new AudioClip("keyExplosion");
			map.SetActive(true);
		});
	}

	/// <summary>
	/// The common base for the map actors: placed on MapActorLayer with an Animator, a body with
	/// gravity scale 3 and a box of the given size; the caller adds any role.
	/// </summary>
	static GameObject MapActor(string name, Vector3 position, Vector2 size)
	{
		GameObject go = Make(name);
		go.layer = MapActorLayer;
		go.transform.position = position;
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>().gravityScale = 3;
		go.AddComponent<BoxCollider2D>().size = size;
		return go;
	}

	// The key part won in the last level ("2".."5") flies from "Parts" to its place under "Final" and snaps onto the key.
	static void KeyBuilder(Transform key, int part)
	{
		GameObject go = Make("KeyBuilder", key);
		go.AddComponent<BoxCollider2D>().size = new Vector2(120, 60);
		Transform parts = Make("Parts", go.transform).transform, final = Make("Final", go.transform).transform;
		// The flying piece starts at (-200,250) inside Parts at 1.5× scale; its copy under Final
		// sits at x = 15 × part, e.g. 45 for part 3.
		Transform piece = Make(part.ToString(), parts).transform;
		piece.localPosition = new Vector3(-200, 250, 0);
		piece.localScale = Vector3.one * 1.5f;
		Make(part.ToString(), final).transform.localPosition = new Vector3(15 * part, 0, 0);
		// The builder scales the piece toward mKeyPartFinalScale (one), with a build speed of 2.
		ObjectBuilder b = go.AddComponent<ObjectBuilder>();
		b.mShouldScale = true;
		b.mKeyPartFinalScale = Vector3.one;
		b.mBuildSpeed = 2;
	}
}
