/*
 * Exercises a level scene from start to end. It covers spawning and saved-item restore, movement
 * and the camera, collectibles and the HUD, the boss key and newspaper, checkpoints and respawn,
 * the HUD buttons, sound helpers, the end screen, the health bar, and mute. Play boots with the
 * given PlayerPrefs keys and sets the character on GameShell before loading the scene. It then
 * runs two frames so the character exists. PartsTests reuses Play and Walk. Positions are in world
 * units and times are seconds of simulated time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// These are expression-bodied properties, so the static instance is read again on every use.
	/// Because of this, Gm follows a reloaded scene, which J25 relies on after Restart.
	/// </summary>
	static GameManager Gm => GameManager.instance;
	static InventoryManager Inv => InventoryManager.instance;
	static SoundManager Sound => SoundManager.instance;

	// Boots with the saved state and the chosen character, then loads the level.
	internal static Character Play(int level = 1, GameShell.Char who = GameShell.Char.Shaggy, params string[] saved)
	{
		BootTests.Boot(saved: saved);
		// The character is set before the load so that the level spawns this one, as J11 checks by
		// name.
		GameShell.instance.mCurrentCharacter = who;
		Engine.LoadScene("Level" + level);
		// Two frames let the scene's start-up code run before Gm.character is read.
		Engine.RunFrames(2);
		return Gm.character;
	}

	internal static void Walk(KeyCode arrow, float seconds)
	{
		Engine.SetKey(arrow, true);
		Engine.RunSeconds(seconds);
		// Releasing the key matters because a held key stays down through later RunSeconds calls.
		Engine.SetKey(arrow, false);
	}

	/// <summary>
	/// Looks up a collectible by its scene object name among those the checkpoint manager tracks.
	/// </summary>
	static Collectible Item(string name) => CheckPointManager.instance.mCollectibles.Find(c => c.name == name);

	/// <summary>
	/// The path is a slash-separated chain of child names under the UI root.
	/// </summary>
	static Button HudButton(string path) => Gm.mUI.transform.FindChild(path).GetComponent<Button>();

	[Fact]
	public void J11_LevelStart_SpawnsChosenCharacter_RestoresSavedItems_PlaysMusic()
	{
		// One saved snack and one saved golden snack give each counter "1". Item1 turns treasure 1
		// white, while treasure 2 stays transparent. TreasureKey1 sets the key flag.
		Character fred = Play(2, GameShell.Char.Fred, "Level2ScoobySnack 0", "Level2GoldenScoobySnack 1", "Level2Item1", "Level2TreasureKey1");
		Assert.Equal("Fred", fred.name);
		Assert.Same(Gm.player.transform, fred.transform.parent);
		Assert.Equal("1", Inv.mScoobySnacksLabel.text);
		Assert.Equal("1", Inv.mGoldenScoobySnacksLabel.text);
		Assert.False(Item("ScoobySnack 0").gameObject.activeSelf);
		Assert.True(Inv.mTreasureKey1Collected);
		Assert.Equal(Color.white, Inv.mTreasureItem1On.color);
		Assert.Equal(0f, Inv.mTreasureItem2On.color.a);
		// The portrait background uses the chosen character's colour, and health sprite 0 shows at
		// full health.
		Assert.Equal(Inv.mFredColor, Inv.mHealthPortraitBackground.color);
		Assert.Same(fred.mHealthSprites[0], Inv.mHealthPortrait.sprite);
		Assert.True(Sound.sourceMusicGame.isPlaying);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J12_Move_RunFlipJumpAttack_ScoobyAndCameraFollow()
	{
		Character player = Play();
		Transform cam = Camera2DFollow.instance.transform;
		Walk(KeyCode.RightArrow, 0.8f);
		// Running for 0.8 s ends between x 6 and 10. While facing right, the camera stays ahead of
		// the player.
		Assert.InRange(player.transform.position.x, 6f, 10f);
		Assert.True(player.facingRight);
		Assert.True(cam.position.x > player.transform.position.x);
		Engine.RunSeconds(1);
		// Scooby catches up during the extra second.
		Assert.InRange(Gm.mScooby.transform.position.x, 5f, 10f);
		Walk(KeyCode.LeftArrow, 0.1f);
		Assert.False(player.facingRight);
		// Turning left flips the sprite by giving it a negative x scale.
		Assert.True(player.transform.localScale.x < 0);
		Engine.Press(KeyCode.Space);
		Engine.RunSeconds(0.2f);
		// 0.2 s after Space the player is above y 1. After a further 1.5 s it has landed.
		Assert.True(player.transform.position.y > 1f);
		Engine.RunSeconds(1.5f);
		Assert.True(player.grounded);
		Engine.Press(KeyCode.LeftControl);
		Engine.RunFrames(1);
		// The weapon appears on the frame after the attack key and is hidden again within 0.6 s.
		Assert.True(player.mWeapon.activeSelf);
		Engine.RunSeconds(0.6f);
		Assert.False(player.mWeapon.activeSelf);

		// A frame with no physics step, as at a frame rate above the fixed rate: attack and pause still take.
		Time.fixedDeltaTime = 1f;
		Engine.Press(KeyCode.LeftControl);
		Engine.RunFrames(1);
		Assert.True(player.mWeapon.activeSelf);
		Engine.Press(KeyCode.P);
		Engine.RunFrames(1);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void J13_SnacksAndTreasures_FlyToHud_CountersRise_TreasuresSaved()
	{
		Character player = Play();
		// At the start the snack's Collectible is enabled and the second treasure's is not.
		Assert.True(Item("ScoobySnack 0").enabled);
		Assert.False(Item("Treasure_Item2").enabled);
		// This 2.9 s run picks up one snack and three golden snacks.
		Walk(KeyCode.RightArrow, 2.9f);
		Assert.Equal("1", Inv.mScoobySnacksLabel.text);
		Assert.Equal("3", Inv.mGoldenScoobySnacksLabel.text);
		Assert.False(Item("ScoobySnack 0").gameObject.activeSelf);
		// The player is teleported onto the key, and three frames let the trigger fire. The key is
		// written to PlayerPrefs at once, without a checkpoint.
		player.transform.position = new Vector3(42, 0.05f, 0);
		Engine.RunFrames(3);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1TreasureKey1"));
		player.transform.position = new Vector3(54, 0.05f, 0);
		// Picking up the treasure saves it, pauses the game and shows the treasure tutorial.
		// Escape then resumes play and turns the HUD icon white.
		Engine.RunSeconds(3);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1Item1"));
		Assert.False(Item("Treasure_Jewel").gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Language.Get("treasure1Tutorial"), Inv.mTutorialText.text);
		Engine.Press(KeyCode.Escape);
		Engine.RunSeconds(1.2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Color.white, Inv.mTreasureItem1On.color);
	}

	[Fact]
	public void J14_BossKey_PartsBuildKey_FliesToHud_Newspaper_KeyPopUp()
	{
		Play();
		// Walking left for 0.8 s collects the boss key parts. Eight seconds cover the key's flight
		// to the HUD and the newspaper opening.
		Walk(KeyCode.LeftArrow, 0.8f);
		Assert.True(Inv.mBossKeyCollected);
		Engine.RunSeconds(8);
		Assert.Equal(1f, Inv.mGoldenKey.color.a);
		Assert.True(Inv.mNewspaper.open);
		Assert.Equal(Language.Get("keyFound1"), Inv.mNewspaper.headline.text);
		// This flag is what the Map reads to play its level-2 unlock, as MapTests J10 shows.
		Assert.Equal(1, PlayerPrefs.GetInt("ShowLevel2Animation"));
		Engine.Press(KeyCode.Escape);
		Engine.RunSeconds(1);
		Assert.False(Inv.mNewspaper.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// Clicking the HUD key shows key sprite 1 and pauses the game.
		Inv.mGoldenKey.GetComponent<Button>().onClick.Invoke();
		Assert.Same(Inv.mNewspaper.keySprites[1], Inv.mKeyPopUpImage.sprite);
		Assert.Equal(0f, Time.timeScale);
		Engine.RunSeconds(0.5f);
		// While the pop-up is open, the tutorial X rejects the click and only the pop-up's own X
		// accepts it. Closing it shrinks the pop-up to zero scale and resumes time.
		Assert.False(Inv.mTutorialX.GetComponent<Button>().HostClick());
		Assert.True(Inv.mKeyPopUpImage.transform.parent.FindChild("X").GetComponent<Button>().HostClick());
		Engine.RunSeconds(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Vector3.zero, Inv.mKeyPopUpImage.transform.parent.localScale);

		// On level 5 the key headline reports that the Black Knight is unlocked, and the newspaper
		// hides its level-select button.
		Play(5);
		Walk(KeyCode.LeftArrow, 0.8f);
		Engine.RunSeconds(8);
		Assert.Equal(Language.Get("blackKnightUnlocked"), Inv.mNewspaper.headline.text);
		Assert.False(Inv.mNewspaper.transform.FindChild("ButtonLevelSelect").gameObject.activeSelf);
	}

	[Fact]
	public void J15_Checkpoint_SetsRespawnPoint_SavesCollected()
	{
		Play();
		Walk(KeyCode.RightArrow, 3.5f);
		// A 3.5 s run reaches the checkpoint. The checkpoint stores this respawn point and writes
		// the snacks taken on the way.
		Assert.Equal(new Vector3(34, 3, -1.1f), Gm.mPlayerSpawnPosition);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1ScoobySnack 0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level1GoldenScoobySnack 2"));
	}

	[Fact]
	public void J16_Damage_Death_RespawnAtCheckpoint_KeepsWhatWasTakenAndKilled()
	{
		Character player = Play();
		Walk(KeyCode.RightArrow, 0.6f);
		// The player visits the checkpoint at x 34 first. The spot at x 26 holds GoldenScoobySnack
		// 1, as the asserts after respawn show.
		player.transform.position = new Vector3(34, 0.05f, 0);
		Engine.RunFrames(3);
		player.transform.position = new Vector3(26, 0.05f, 0);
		Engine.RunFrames(3);
		Hazard skeleton = GameObject.Find("Skeleton").GetComponent<Hazard>();
		// This offset puts the player within weapon reach to the left of the skeleton, so the
		// attack kills it.
		player.transform.position = skeleton.transform.position + new Vector3(-1.2f, -1, 0);
		Engine.Press(KeyCode.A);
		Engine.RunFrames(2);
		Assert.False(skeleton.gameObject.activeSelf);
		// The hazard at x 130 costs 25 health, grants invincibility and switches the portrait to
		// sprite 1.
		player.transform.position = new Vector3(130, 0.05f, 0);
		Engine.RunFrames(3);
		Assert.Equal(75f, player.mHealth);
		Assert.True(player.mInvincible);
		Assert.Same(player.mHealthSprites[1], Inv.mHealthPortrait.sprite);
		player.transform.position = new Vector3(150, 0.05f, 0);
		Engine.RunSeconds(1);
		// Dropping to y -21 counts as death: the game is over, Scooby plays Lose and player
		// control is removed.
		player.transform.position = new Vector3(150, -21, 0);
		Engine.RunFrames(3);
		Assert.True(Gm.mGameOver);
		Assert.Contains("Lose", Gm.mScooby.GetComponent<Animator>().triggersSet);
		Assert.False(Platformer2DUserControl.playerHasControl);
		// After 8 s the player respawns near the checkpoint with full health. The golden snack
		// taken after the checkpoint and the killed skeleton both stay.
		Engine.RunSeconds(8);
		Assert.False(Gm.mGameOver);
		Assert.Equal(100f, player.mHealth);
		Assert.True(Platformer2DUserControl.playerHasControl);
		Assert.InRange(player.transform.position.x, 33f, 35f);
		Assert.True(player.grounded);
		Assert.Equal("1", Inv.mGoldenScoobySnacksLabel.text);
		Assert.False(Item("GoldenScoobySnack 1").gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1GoldenScoobySnack 1"));
		Assert.False(skeleton.gameObject.activeSelf);
	}

	[Fact]
	public void J22_Hud_PauseMapViewHideHud_HomeGoesToMap()
	{
		Play();
		Engine.Press(KeyCode.P);
		Engine.RunFrames(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Gm.mPauseCanvas.activeSelf);
		// The pause canvas can be closed with its Play button. The HUD PauseButton is a second way
		// to pause.
		HudButton("CanvasPause/Play").onClick.Invoke();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Gm.mPauseCanvas.activeSelf);
		HudButton("CanvasUI/PauseButton").onClick.Invoke();
		Assert.Equal(0f, Time.timeScale);
		HudButton("CanvasPause/Play").onClick.Invoke();

		// The Map button pauses the game. After 40 frames the map camera sits at ZoomedOutPosition
		// and the character icon is shown. A second click reverses all of this and restores both
		// canvas groups to full alpha.
		HudButton("CanvasUIMap/Map").onClick.Invoke();
		Assert.Equal(0f, Time.timeScale);
		Engine.RunFrames(40);
		Assert.Equal(GameObject.Find("ZoomedOutPosition").transform.position, Gm.mMapCamera.transform.position);
		Assert.True(Gm.character.transform.FindChild("Icon").gameObject.activeSelf);
		HudButton("CanvasUIMap/Map").onClick.Invoke();
		Engine.RunFrames(40);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Gm.mMapCamera.GetComponent<Camera>().enabled);
		Assert.Equal(1f, Gm.mUICG.alpha);
		Assert.Equal(1f, Gm.mTutorialCG.alpha);

		// The snack button toggles the HUD between hidden and shown.
		HudButton("CanvasUI/NonBossUI/ScoobySnack").onClick.Invoke();
		Assert.Equal(0f, Gm.mUICG.alpha);
		HudButton("CanvasUI/NonBossUI/ScoobySnack").onClick.Invoke();
		Assert.Equal(1f, Gm.mUICG.alpha);

		HudButton("CanvasUI/PauseButton").onClick.Invoke();
		// Home leaves for the Map and restores normal time.
		HudButton("CanvasPause/Home").onClick.Invoke();
		Engine.RunSeconds(1.5f);
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J23_Sound_RandomClipDelayedClipsLoopingClipMusicCrossFade()
	{
		Play();
		Engine.Press(KeyCode.Space);
		Engine.RunFrames(2);
		Assert.Contains(Sound.m_Jump[0], Sound.sourceSFX.played);
		// The delayed clip has not played at 0.3 s and has played by 0.6 s.
		Sound.PlayClipDelayed(0.5f, Sound.m_Hurt);
		Engine.RunSeconds(0.3f);
		Assert.DoesNotContain(Sound.m_Hurt[0], Sound.sourceSFX.played);
		Engine.RunSeconds(0.3f);
		Assert.Contains(Sound.m_Hurt[0], Sound.sourceSFX.played);
		AudioClip loop = new AudioClip("loop") { length = 0.3f };
		// With a clip 0.3 s long, the source is still playing at 0.9 s and has stopped by 1.1 s.
		Sound.PlayClipLooping(loop, 0.4f, 1);
		Engine.RunSeconds(0.9f);
		Assert.True(Sound.mSource.isPlaying);
		Engine.RunSeconds(0.2f);
		Assert.False(Sound.mSource.isPlaying);

		// Within a second the music crossfades to the boss track at m_musicVolumeBoss and stops
		// the game track. Switching back reverses this.
		Sound.PlayBossMusic();
		Engine.RunSeconds(1);
		Assert.True(Sound.sourceMusicBoss.isPlaying);
		Assert.False(Sound.sourceMusicGame.isPlaying);
		Assert.Equal(Sound.m_musicVolumeBoss, Sound.sourceMusicBoss.volume, 2);
		Sound.PlayGameMusic();
		Engine.RunSeconds(1);
		Assert.True(Sound.sourceMusicGame.isPlaying);
		Assert.False(Sound.sourceMusicBoss.isPlaying);
	}

	[Fact]
	public void J25_EndOfLevel_EndScreenCountsUp_RevealsTreasures_RestartAndViewMap()
	{
		// The saved Level1Item1 makes end-screen icon 1 white.
		Play(1, GameShell.Char.Shaggy, "Level1Item1");
		Walk(KeyCode.RightArrow, 3.5f);
		// Opening the end screen takes control away and writes Level1ShowKeyAnimation for the Map.
		Gm.mEndGameScreen();
		Assert.False(Platformer2DUserControl.playerHasControl);
		Assert.True(Gm.mEndGameCanvas.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1ShowKeyAnimation"));
		// The fanfare plays by 6.5 s, and by 14 s the counters and bars have finished.
		Engine.RunSeconds(6.5f);
		Assert.Contains(Sound.m_FanFare[0], Sound.sourceSFX.played);
		Engine.RunSeconds(7.5f);
		Transform screen = Gm.mEndGameCanvas.transform.GetChild(0);
		Assert.Equal(-74f, screen.FindChild("Mask/Bars").localPosition.x, 1);
		Assert.Equal("1", Inv.mSnacksEndLabel.text);
		Assert.Equal("3", Inv.mGoldenSnacksEndLabel.text);
		Assert.Equal(Color.white, Inv.mEndGameIcon1.color);
		Assert.Equal(Vector3.one, Gm.mRestartButton.localScale);

		// The old GameManager is kept to prove that Restart reloads the scene with a new instance.
		GameManager ended = Gm;
		screen.FindChild("Restart").GetComponent<Button>().onClick.Invoke();
		Engine.RunSeconds(1.5f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.NotSame(ended, Gm);
		Assert.True(Platformer2DUserControl.playerHasControl);
		// This call goes to the new instance, read through Gm.
		Gm.mEndGameScreen();
		Gm.mEndGameCanvas.transform.FindChild("EndGameScreen/View Map").GetComponent<Button>().onClick.Invoke();
		Engine.RunSeconds(1.5f);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void Rule_HealthColours_RegrowthAfter15sUnhurt()
	{
		Character player = Play();
		Color[] colours = { Inv.mYellow, Inv.mOrange, Inv.mRed };
		// Each 25-point hit moves the bar to 0.75, 0.5 and then 0.25, turning it yellow, orange
		// and red. The 1.6 s after each hit lets the bar settle.
		for (int i = 0; i < 3; i++) {
			player.TakeDamage(25, null);
			Engine.RunSeconds(1.6f);
			Assert.Equal(colours[i], Inv.mHealthFill.color);
			Assert.Equal(0.75f - 0.25f * i, Inv.mHealthFill.fillAmount, 2);
		}
		// The last hit was 1.6 s earlier. Health is still 25 at 14.6 s unhurt, has grown to 50 by
		// 16.6 s, and reaches 75 by 22.6 s, back in yellow.
		Engine.RunSeconds(13);
		Assert.Equal(25f, player.mHealth);
		Engine.RunSeconds(2);
		Assert.Equal(50f, player.mHealth);
		Engine.RunSeconds(6);
		Assert.Equal(75f, player.mHealth);
		Assert.Equal(Inv.mYellow, Inv.mHealthFill.color);
	}

	[Fact]
	public void Rule_Mute_SavedStateSilencesEverySource_ToggleRestores()
	{
		// With Mute saved, the listener volume is 0, every AudioSource is disabled and the button
		// shows the off sprite.
		Play(1, GameShell.Char.Shaggy, "Mute");
		Engine.RunFrames(1);
		Assert.Equal(0f, AudioListener.volume);
		Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.False(a.enabled));
		Assert.Equal(Gm.mAudioOff, Gm.mMuteButton.GetComponent<Image>().sprite);
		// A jump while muted records no sound effect.
		Engine.Press(KeyCode.Space);
		Engine.RunFrames(2);
		Assert.Empty(Sound.sourceSFX.played);
		Button mute = HudButton("CanvasPause/Audio");
		// Each toggle writes the Mute key and switches every AudioSource on or off to match.
		mute.onClick.Invoke();
		Assert.Equal(0, PlayerPrefs.GetInt("Mute"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.enabled));
		mute.onClick.Invoke();
		Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
		Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.False(a.enabled));
		Assert.Equal(Gm.mAudioOff, Gm.mMuteButton.GetComponent<Image>().sprite);
	}
}
