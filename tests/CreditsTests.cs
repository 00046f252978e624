/*
 * Drives the credits scene and a full playthrough on a simulated engine and checks the results.
 * The first test covers what the credits do over time: the characters move, sounds play, fireworks
 * go off, the music is at full volume and a treasure spins, and then the scene moves on to the
 * Map. The second test shows how saved progress keys decide which bosses and treasures are lit.
 * The last test plays from the title screen to a boss kill and compares the analytics events in
 * order. TitleTests.Open sets up each scene, and Engine advances time and feeds input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CreditsTests
{
	/// <summary>
	/// A boss counts as lit only when its skeleton's red channel is exactly 1, so any darker tint
	/// reads as unlit.
	/// </summary>
	static bool Lit(GameObject boss) => boss.GetComponent<SkeletonAnimator>().skeleton.r == 1;

	static bool Lit(GameObject treasure, bool sparkles)
	{
		bool lit = treasure.GetComponent<SpriteRenderer>().color != Color.black;
		// Also checks the Sparkles child: it must exist and be active exactly when the treasure is
		// lit and sparkles are expected for it. A missing child counts as false through Unity's
		// object-to-bool conversion.
		Assert.Equal(lit && sparkles, treasure.transform.FindChild("Sparkles") && treasure.transform.FindChild("Sparkles").gameObject.activeSelf);
		return lit;
	}

	[Fact]
	public void J26_CreditsRunTheGangWithFireworksThenGoToMap()
	{
		TitleTests.Open("Credits");
		CreditsManager credits = Object.FindObjectOfType<CreditsManager>();
		GameObject last = credits.mCharactersToMove[0];
		float start = last.transform.position.x;
		Engine.RunSeconds(10);
		// Ten seconds move the first character 60 units, so it moves at 6 units per second.
		// Precision 0 compares whole units.
		Assert.Equal(start + 60, last.transform.position.x, 0);
		Assert.True(credits.GetComponent<AudioSource>().played.Count >= 4);
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("Firework"));
		Assert.Equal(1f, credits.mMusic.GetComponent<AudioSource>().volume, 2);
		Collectible spinning = credits.mTreasures[0].GetComponent<Collectible>();
		Assert.True(spinning.enabled);
		Engine.RunSeconds(30);
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CreditsLightTheBeatenBossesAndTheTreasuresCollected()
	{
		TitleTests.Open("Credits", saved: new[] { "Level1Completed", "Level4Completed", "BeatBlackKnight",
			"Level1Item2", "Level3Item1", "Level3Item2", "Level5Item2" });
		CreditsManager credits = Object.FindObjectOfType<CreditsManager>();
		// The three saved boss keys light three of the six bosses, at positions 0, 3 and 4.
		Assert.Equal(new[] { true, false, false, true, true, false }, credits.mEnemies.Select(Lit));
		// The four saved item keys light treasures 1, 4, 5 and 9. Sparkles are expected only
		// outside indices 5 to 7, so the lit treasure at index 5 must show none.
		Assert.Equal(new[] { false, true, false, false, true, true, false, false, false, true },
			credits.mTreasures.Select((t, i) => Lit(t, i < 5 || i > 7)));
	}

	[Fact]
	public void J27_AnalyticsLogScenesVideoCharacterCollectibleKilledAndVictory()
	{
		TitleTests.Open(null);
		Engine.RunSeconds(4);
		TitleTests.Click("PlayButton");
		Engine.RunSeconds(1.5f);
		// Pressing Space during the movie still records the video-watched event, as the expected
		// list shows.
		Engine.Press(KeyCode.Space);
		Engine.RunSeconds(9);
		TitleTests.Click("Level1Btn");
		TitleTests.Click("PlayButton");
		Engine.RunSeconds(1.5f);
		Engine.Click(GameObject.Find("Fred"));
		Engine.RunSeconds(6);
		Assert.Equal("Level1", Application.loadedLevelName);
		Engine.SetKey(KeyCode.LeftArrow, true);
		Engine.RunSeconds(1);
		Engine.SetKey(KeyCode.LeftArrow, false);
		GameManager.instance.character.TakeDamage(100, GameObject.Find("Spikes").GetComponent<BoxCollider2D>());
		Object.FindObjectOfType<MummyBoss>().TakeDamage(100);
		// Each event ends in a count of 1. The order follows the steps above: walking left
		// collects the key parts, the spikes kill the character, and the boss takes lethal damage.
		Assert.Equal(new[] { "Scene/Opened/TitleScene/1", "Scene/Opened/MovieScene/1", "Video/Watched/User watched the Video/1",
			"Scene/Opened/Map/1", "Character/Selected/Fred/1", "Scene/Opened/Level1/1", "Collectible/Picked Up/Key Parts Level1/1",
			"Killed/Level1/Spikes/1", "Victory/Boss Defeated/Level1/1" }, Fade.instance.mAnalytics.events);
	}
}
