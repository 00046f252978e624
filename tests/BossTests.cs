/*
 * Plays each boss fight through simulated frames and keys. Load makes the player invincible, Enter
 * places the player on the trigger and waits for the boss to wake, and Beat waits for each open
 * phase, lands a hit and checks for a 35 health loss until the end screen shows. Until is the
 * shared loop: it advances one frame at a time for a bounded number of seconds. Player is read
 * from GameManager on every use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J24: each boss fought from its trigger to its defeat (the player kept unhurt, placed by the boss and swinging its weapon; the Headless Horseman with the keys alone), and the rules around.
public class BossTests
{
	static Character Player => GameManager.instance.character;

	static void Load(int level, params string[] saved)
	{
		LevelTests.Play(level, GameShell.Char.Shaggy, saved);
		Invincible(true);
	}

	static void Invincible(bool on)
	{
		Player.mInvincible = on;
		// A timer of 1e6 keeps the invincibility on for the whole test; turning it off zeroes the
		// timer as well.
		Player.mInvincibleTimer = on ? 1e6f : 0;
	}

	// Enters the boss trigger: the camera goes to the room, the boss's portrait to the end screen, and the boss wakes.
	static Boss Enter(float triggerX)
	{
		Place(triggerX);
		Engine.RunFrames(2);
		Boss boss = CheckPointManager.instance.mBoss;
		Assert.Equal("BossCamera", Camera2DFollow.instance.target.name);
		Assert.Same(boss.mMugshot, InventoryManager.instance.mMugShot.sprite);
		Assert.True(Until(() => boss.mCurrentPhase == Boss.Phases.one, 5));
		return boss;
	}

	static void Place(float x, float y = 0)
	{
		Player.transform.position = new Vector3(x, y, 0);
		Player.rb.velocity = Vector2.zero;
	}

	internal static bool Until(Func<bool> done, float seconds)
	{
		// seconds * 30 converts to frames at 30 frames a second, so 5 seconds polls at most 150
		// frames and stops early once done holds; done is read again after the loop, so the result
		// reflects the final state.
		for (int i = 0; i < seconds * 30 && !done(); i++) Engine.RunFrames(1);
		return done();
	}

	static void Hit(Boss boss)
	{
		// Faces right and stands 1.6 left of the boss and 0.1 below it, then presses LeftControl
		// and runs three frames for the swing.
		if (!Player.facingRight) Player.Flip();
		Place(boss.transform.position.x - 1.6f, boss.transform.position.y - 0.1f);
		Engine.Press(KeyCode.LeftControl);
		Engine.RunFrames(3);
	}

	// Hits the boss each time its phases leave it open, until it is beaten: the end screen shows and the level is saved.
	static void Beat(Boss boss, Boss.Phases open, Func<bool> ready = null, Action round = null, Action<Boss> hit = null)
	{
		// Three hits must be enough: at 35 a hit, 100 health goes to 65, then 30, then below zero.
		for (int i = 0; boss.mHealth > 0; i++) {
			Assert.True(i < 3, "three hits beat a boss");
			round?.Invoke();
			float health = boss.mHealth;
			Assert.True(Until(() => boss.mCurrentPhase == open && (ready == null || ready()), 60), "open to hits: " + boss.mCurrentPhase);
			(hit ?? Hit)(boss);
			Assert.Equal(health - 35, boss.mHealth);
			// Waiting out the open phase keeps the next round from landing again in the same
			// opening; the wait's result is not asserted.
			Until(() => boss.mCurrentPhase != open, 6);
		}
		Assert.True(GameManager.instance.mEndGameCanvas.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(Application.loadedLevelName + "ShowKeyAnimation"));
		Engine.RunSeconds(2);
		Assert.True(GameManager.instance.mEndGameMask.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	static void ViewMap(string next)
	{
		// HostClick returns false while the continue button is inactive, not interactable or
		// scaled to zero, so it is retried once a frame for up to 15 seconds.
		Assert.True(Until(() => GameManager.instance.mContinueButton.GetComponent<Button>().HostClick(), 15));
		Engine.RunSeconds(3);
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void J24_Mummy_SlamsUntilDazed()
	{
		Load(1);
		Beat(Enter(405), Boss.Phases.three);
	}

	[Fact]
	public void J24_Swamp_RidesItsTidalWaveIntoTheTrapDoor()
	{
		Load(2);
		Boss boss = Enter(405);
		Beat(boss, Boss.Phases.five, () => boss.mDizzyParticles.activeSelf);
	}

	static float X => Player.transform.position.x;

	// Holds an arrow, as a player steers, until done; then lets go.
	static void Steer(KeyCode arrow, Func<bool> done)
	{
		Engine.SetKey(arrow, true);
		Assert.True(Until(done, 10), "steering with " + arrow);
		Engine.SetKey(arrow, false);
	}

	// Keys only after the trigger: a burning platform hurts; the pads (x 428, 452) bounce the player into the switches above them and over the horseman.
	[Fact]
	public void J24_HeadlessHorseman_SwitchesOpenTheDoorsAndTheBiplaneStunsHim()
	{
		Load(3);
		Invincible(false);
		Boss boss = Enter(405);
		Switch left = GameObject.Find("SwitchLeft").GetComponent<Switch>();
		Steer(KeyCode.RightArrow, () => X > 439);
		Assert.True(Until(() => Player.grounded, 5));
		BossFirePlatform target = null;
		// Waits up to 20 seconds for any fire platform to report itself targeted; the assignment
		// inside the lambda keeps that platform in target.
		Assert.True(Until(() => (target = Array.Find(UnityEngine.Object.FindObjectsOfType<BossFirePlatform>(), p => p.IsTargeted)) != null, 20));
		Steer(X < target.transform.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow, () => Math.Abs(X - target.transform.position.x) < 1);
		Assert.True(Until(() => Player.mHealth == 75, 5), "a burning platform hurts");
		Action round = () => {
			Steer(X < 428 ? KeyCode.RightArrow : KeyCode.LeftArrow, () => Math.Abs(X - 428) < 1);
			// The switch must first be seen released, so a press left over from an earlier round
			// does not count, and then seen pressed while the player rises from the bounce.
			Assert.True(Until(() => !left.mPressed, 10) && Until(() => left.mPressed && Player.rb.velocity.y > 0, 8));
			Steer(KeyCode.RightArrow, () => X > 451);
		};
		round();
		Assert.True(Until(() => boss.mCurrentPhase == Boss.Phases.five, 20) && Until(() => boss.mCurrentPhase != Boss.Phases.five, 9), "unhit, he recovers from the stun");
		Assert.True(Array.TrueForAll(boss.GetComponentInChildren<Hurt>().GetComponents<BoxCollider2D>(), c => c.enabled) && boss.mParticleSystem.gameObject.activeSelf);
		// This hit walks left past 448, waits to land, closes to within 2 units right of the boss
		// and swings, in place of Hit's placement.
		Beat(boss, Boss.Phases.five, null, round, b => {
			Steer(KeyCode.LeftArrow, () => X < 448);
			Assert.True(Until(() => Player.grounded, 5));
			Steer(KeyCode.LeftArrow, () => X < b.transform.position.x + 2);
			Engine.Press(KeyCode.LeftControl);
			Engine.RunFrames(3);
		});
	}

	[Fact]
	public void J24_Zombie_StunnedByHisOwnBoomerangAxe()
	{
		Load(4);
		Beat(Enter(405), Boss.Phases.five);
		ViewMap("Map");
	}

	[Fact]
	public void J24_BlackKnight_BreaksTheFloors_ThenTheEndScreenLeadsToCredits()
	{
		Load(5);
		Boss boss = Enter(405);
		Beat(boss, Boss.Phases.five, () => boss.mDizzyParticles.activeSelf);
		Assert.False(boss.mLevel1Terrain.activeSelf);
		Assert.False(boss.mLevel2Terrain.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("BeatBlackKnight"));
		Assert.Contains("Victory/Boss Defeated/Black Knight/1", Fade.instance.mAnalytics.events);
		ViewMap("Credits");
	}

	[Fact]
	public void J24_Dracula_BehindTheDraculaDoor_DivesAtThePlayer()
	{
		Load(5, "BeatBlackKnight");
		Place(100, 0);
		Engine.RunSeconds(5.5f);
		Engine.SetKey(KeyCode.UpArrow, true);
		Engine.RunFrames(2);
		Engine.SetKey(KeyCode.UpArrow, false);
		Assert.True(Until(() => Player.transform.position.x > 500, 5));
		Boss boss = Enter(524);
		Assert.IsType<DraculaBoss>(boss);
		Beat(boss, Boss.Phases.seven, () => boss.mDizzyParticles.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("BeatDracula"));
		ViewMap("Map");
	}

	[Fact]
	public void Rule_DyingResetsTheBoss_AndItsTriggerStartsTheFightAgain()
	{
		Load(1);
		Boss boss = Enter(405);
		Transform bossCamera = Camera2DFollow.instance.target;
		Assert.True(Until(() => boss.mCurrentPhase == Boss.Phases.three, 40));
		Hit(boss);
		Assert.Equal(65, boss.mHealth);
		Invincible(false);
		Player.TakeDamage(100, null);
		Engine.RunSeconds(4);
		Boss reset = CheckPointManager.instance.mBoss;
		// == null uses the destroyed-object test of Unity objects, so the old boss is gone and
		// both managers point to a fresh one, sleeping at full health at x 455, y 0.1.
		Assert.True(boss == null);
		Assert.Same(reset.gameObject, GameManager.instance.mBoss);
		Assert.Equal(Boss.Phases.sleep, reset.mCurrentPhase);
		Assert.Equal(100, reset.mHealth);
		Assert.Equal(new Vector3(455, 0.1f, 0), reset.transform.position);
		Assert.True(bossCamera == null);
		Assert.Equal(100, Player.mHealth);
		Invincible(true);
		Enter(405);
		Assert.Empty(Engine.Exceptions);
	}
}
