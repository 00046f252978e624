/*
 * Checks the level-select Map scene. It covers what picking a level shows from saved progress,
 * locked and completed levels, the character page and launching a level, the first-visit key
 * unlock, key building and trail unlock after a boss, and clearing progress. OpenMap boots with
 * saved keys and sets GameShell.mLastLevel before loading, so the map can react to the scene the
 * player came from. Click returns whether the button took the click. A false result proves the map
 * blocks input while an animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
	// Boots with the saved progress, then opens the Map as coming from lastLevel.
	static LevelSelectManager OpenMap(string lastLevel, params string[] saved)
	{
		BootTests.Boot(saved: saved);
		GameShell.instance.mLastLevel = lastLevel;
		Engine.LoadScene("Map");
		Engine.RunFrames(1);
		return LevelSelectManager.instance;
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so clicking a missing or inactive button throws
	/// instead of returning false.
	/// </summary>
	static bool Click(string button) => GameObject.Find(button).GetComponent<Button>().HostClick();

	[Fact]
	public void J8_PickingALevelShowsItsBossSnacksAndTreasures_BackGoesToTitle()
	{
		// Two saved snacks give "2" and one golden snack gives "1". Item2 turns the second
		// treasure white, while the first keeps the not-collected colour. FirstViewing skips the
		// level-1 unlock, so its lock is already gone.
		LevelSelectManager m = OpenMap("TitleScene", "FirstViewing", "Level2Unlocked",
			"Level2ScoobySnack 0", "Level2ScoobySnack 17", "Level2GoldenScoobySnack 3", "Level2Item2");
		Assert.False(m.mLevel1Unlock.gameObject.activeSelf);
		Assert.True(Click("Level2Btn"));
		Assert.Equal("SwampMonster", m.mBadGuyPortrait.sprite.name);
		Assert.Equal(Color.white, m.mBadGuyPortrait.color);
		// The selection marker moves onto the chosen level's button.
		Assert.Equal(m.mLevel2Btn.transform.position, m.mLevelSelectedGO.transform.position);
		Assert.True(m.mPlayButton.GetComponent<Button>().interactable);
		Assert.False(m.mLevel2LockedImage.activeSelf);
		Assert.Equal("2", m.mScoobySnacksLabel.text);
		Assert.Equal("1", m.mGoldenScoobySnacksLabel.text);
		Assert.Equal("Treasure3", m.mTreasureItem1.sprite.name);
		Assert.Equal(m.mTreasureNotCollectedColor, m.mTreasureItem1.color);
		Assert.Equal("Treasure4", m.mTreasureItem2.sprite.name);
		Assert.Equal(Color.white, m.mTreasureItem2.color);
		Assert.True(Click("BackButton"));
		Engine.RunSeconds(1.5f);
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void LockedLevelsAreBlackWithTheSignAndNoPlay_CompletedLevelsAreJailed()
	{
		// With level 1 completed, the map opens on it showing the jailed mummy without its
		// background.
		LevelSelectManager m = OpenMap("TitleScene", "FirstViewing", "Level1Completed", "Level2Unlocked", "Level2Completed");
		Assert.Equal("MummyJailed", m.mBadGuyPortrait.sprite.name);
		Assert.True(m.mJailBars.activeSelf);
		Assert.False(m.mBadGuyBackground.gameObject.activeSelf);
		// A locked level shows a black portrait and the locked sign, and Play refuses the click.
		Click("Level3Btn");
		Assert.Equal("HeadlessHorseman", m.mBadGuyPortrait.sprite.name);
		Assert.Equal(Color.black, m.mBadGuyPortrait.color);
		Assert.False(m.mJailBars.activeSelf);
		Assert.True(m.mLevel3LockedImage.activeSelf);
		Assert.False(Click("PlayButton"));
		// A completed level shows its jailed boss and can still be played.
		Click("Level2Btn");
		Assert.Equal("SwampMonsterJailed", m.mBadGuyPortrait.sprite.name);
		Assert.True(m.mJailBars.activeSelf);
		Assert.False(m.mLevel3LockedImage.activeSelf);
		Assert.True(Click("PlayButton"));
	}

	[Fact]
	public void J9_PlayOpensTheCharacters_TheOneClickedJumpsAndTheLevelLoads()
	{
		LevelSelectManager m = OpenMap("TitleScene", "FirstViewing");
		Assert.True(Click("PlayButton"));
		Engine.RunSeconds(1);
		// Play slides the canvas up by 2000 to reveal the characters.
		Assert.Equal(new Vector3(0, 2000, 0), m.mCanvasStuff.transform.localPosition);
		GameObject fred = GameObject.Find("Fred");
		float groundY = fred.transform.position.y;
		Engine.Click(fred);
		Engine.RunSeconds(0.3f);
		Assert.Equal(GameShell.Char.Fred, GameShell.instance.mCurrentCharacter);
		Assert.Contains("IntroJump", fred.GetComponent<Animator>().triggersSet);
		Assert.True(fred.transform.position.y > groundY + 0.5f);
		// The back button refuses clicks while the chosen character is jumping.
		Assert.False(Click("CharacterBackButton"));
		Engine.RunSeconds(1.5f);
		// Scooby runs past Fred before the level loads.
		Assert.True(GameObject.Find("Scooby").transform.position.x > fred.transform.position.x);
		Engine.RunSeconds(3);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void BackOnTheCharacterPageClosesIt_ThenCharactersIgnoreClicks()
	{
		LevelSelectManager m = OpenMap("TitleScene", "FirstViewing");
		Click("PlayButton");
		Engine.RunSeconds(1);
		Assert.True(Click("CharacterBackButton"));
		Engine.RunSeconds(1.2f);
		Assert.Equal(Vector3.zero, m.mCanvasStuff.transform.localPosition);
		// Once the page is closed, clicking a character changes nothing: Shaggy stays chosen and
		// the Map stays loaded.
		Engine.Click(GameObject.Find("Velma"));
		Engine.RunSeconds(4);
		Assert.Equal(GameShell.Char.Shaggy, GameShell.instance.mCurrentCharacter);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void FirstVisitUnlocksLevel1WithTheKey_TheMapWaitsMeanwhile()
	{
		// Without FirstViewing the map blocks level clicks while the key unlocks level 1. It then
		// writes FirstViewing and accepts clicks.
		LevelSelectManager m = OpenMap("TitleScene");
		Assert.False(Click("Level1Btn"));
		Engine.RunSeconds(1);
		Assert.Contains("Open", m.mLevel1Unlock.triggersSet);
		Assert.Equal(m.mKeyLocations[0].position, m.mKeys[0].transform.position);
		Engine.RunSeconds(6);
		Assert.False(m.mLevel1Unlock.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstViewing"));
		Assert.True(Click("Level1Btn"));
		Assert.True(Click("PlayButton"));
	}

	[Fact]
	public void J10_AfterABossKeyTheKeyBuildsAndTheTrailUnlocksTheNextLevel()
	{
		// The two saved flags start the key building and the level-2 trail. Opening from Level1
		// also writes Level1Completed.
		LevelSelectManager m = OpenMap("Level1", "FirstViewing", "Level1ShowKeyAnimation", "ShowLevel2Animation");
		Assert.Equal(1, PlayerPrefs.GetInt("Level1Completed"));
		Transform builder = m.mKeys[0].transform.GetChild(0);
		Transform part = builder.GetChild(0).GetChild(0), place = builder.GetChild(1).GetChild(0);
		Engine.RunSeconds(1);
		// Within a second the part snaps to its place with a sound. The builder then hides, the
		// next key shows and Level2Unlocked is saved.
		Assert.Equal(place.position, part.position);
		Assert.Contains(m.mKeySnap, m.mSource.played);
		Assert.False(builder.gameObject.activeSelf);
		Assert.True(m.mKeys[1].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
		// Clicks are refused while the trail draws. Every dash is shown by 3.5 s.
		Assert.False(Click("Level3Btn"));
		Engine.RunSeconds(2.5f);
		foreach (Transform dash in m.mLevel2Trail.transform)
			Assert.True(dash.gameObject.activeSelf);
		Assert.Contains("Open", m.mLevel2Unlock.triggersSet);
		Engine.RunSeconds(6.5f);
		Assert.False(m.mLevel2Unlock.gameObject.activeSelf);
		Assert.Equal("SwampMonster", m.mBadGuyPortrait.sprite.name);
		Assert.True(Click("PlayButton"));
	}

	[Fact]
	public void ClearPlayerPrefsResetsProgress()
	{
		OpenMap("TitleScene", "FirstViewing", "Level1Completed", "Level2Unlocked");
		// Clearing and reloading puts the map back to a first visit with level 2 locked. Clicks
		// stay blocked during the unlock.
		Assert.True(Click("ClearPlayerPrefsButton"));
		Engine.LoadScene("Map");
		Engine.RunFrames(1);
		LevelSelectManager m = LevelSelectManager.instance;
		Assert.Equal("Mummy", m.mBadGuyPortrait.sprite.name);
		Assert.True(m.mLevel2Unlock.gameObject.activeSelf);
		Assert.False(Click("Level2Btn"));
		Engine.RunSeconds(7);
		Click("Level2Btn");
		Assert.True(m.mLevel2LockedImage.activeSelf);
	}
}
