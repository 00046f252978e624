/*
 * Tests individual level pieces by placing Shaggy next to each one. It covers enemy patrols and
 * attacks, launched objects, the ghost, the weapon versus touching a hazard, doors and locked
 * doors, switches and builders, platforms, elevators, rising lava and tutorial triggers. Play
 * wraps LevelTests.Play, then moves the player root to (x, y). Each section that calls Play
 * reboots with its own saved keys. J21 instead reloads the scene directly, so a tutorial key
 * written earlier in the test carries over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	// Loads the level with the saved state and puts the player (feet) at x on the ground.
	static Character Play(int level, float x, float y = 0.05f, params string[] saved)
	{
		LevelTests.Play(level, GameShell.Char.Shaggy, saved);
		// The player root is moved rather than the character, which is its child per J11, so the
		// character goes with it.
		GameManager.instance.player.transform.position = new Vector3(x, y, 0);
		return GameManager.instance.character;
	}

	static GameObject Find(string name) => GameObject.Find(name);

	[Fact]
	public void J17_EnemiesPatrolAndAttack_ObjectsLaunch_GhostFlickersOut()
	{
		Character player = Play(1, 85);
		Movement skeleton = Find("Skeleton").GetComponent<Movement>();
		float scale = skeleton.transform.localScale.x;
		Engine.RunSeconds(5);
		// Within 5 s the skeleton turns at least once, flipping its x scale, and ends between x
		// 105 and 115.
		Assert.NotEqual(scale, skeleton.transform.localScale.x);
		Assert.InRange(skeleton.transform.position.x, 105f, 115f);
		// Standing two units in front of it on its facing side makes it attack and leave
		// mStationary at 0.
		player.transform.position = skeleton.transform.position + new Vector3(skeleton.mFacingRight ? 2 : -2, -1, 0);
		Engine.RunFrames(3);
		Assert.Contains("Attack", skeleton.GetComponent<Animator>().triggersSet);
		Assert.Equal(0f, skeleton.mStationary);
		// The huge timer keeps the player invincible through the frames counted below.
		player.mInvincible = true;
		player.mInvincibleTimer = 1e6f;
		int clipEnds = 0;
		// Counts the frames, out of 60, on which mStationary is 1. The count must be at least 1
		// and at most twice the animator speed.
		for (int i = 0; i < 60; i++, clipEnds += skeleton.mStationary == 1 ? 1 : 0) Engine.RunFrames(1);
		Assert.InRange(clipEnds, 1, (int)(2 * skeleton.GetComponent<Animator>().speed));

		Play(2, 160);
		LivingObject skull = Find("HomingSkull").GetComponent<LivingObject>();
		// With the player at x 160, the skull launches leftward within 1.6 s.
		Engine.RunSeconds(1.6f);
		Assert.True(skull.mLaunched);
		Assert.True(skull.GetComponent<Rigidbody2D>().velocity.x < -1f);

		// From x 98.8 the attack reaches the ghost. It is flagged killed at once, deactivated by
		// 2.5 s, and leaves a Poof.
		Play(2, 98.8f);
		Engine.RunFrames(2);
		Engine.Press(KeyCode.A);
		Engine.RunFrames(3);
		GameObject ghost = Find("Ghost");
		Assert.True(ghost.GetComponent<Hazard>().mHasBeenKilled);
		Engine.RunSeconds(2.5f);
		Assert.False(ghost.activeSelf);
		Assert.NotNull(Find("Poof"));

		player = Play(2, 175);
		Engine.RunFrames(1);
		Transform eyes = Find("GhostEyes").transform;
		// The eyes' local right axis must point at a spot one unit above the player. A dot product
		// above 0.999 allows about 2.6 degrees of error.
		Vector3 toPlayer = (player.transform.position + new Vector3(0, 1, 0) - eyes.position).normalized;
		Assert.True(Vector3.Dot(eyes.rotation * Vector3.right, toPlayer) > 0.999f, "the ghost eyes look at the player");
	}

	[Fact]
	public void Rule_WeaponHitKillsHazard_TouchingItHurtsThePlayer()
	{
		Character player = Play(1, 85);
		Hazard skeleton = Find("Skeleton").GetComponent<Hazard>();
		// At this close offset the touch costs 25 health and grants invincibility but does not
		// kill.
		player.transform.position = skeleton.transform.position + new Vector3(-0.5f, -1, 0);
		Engine.RunFrames(3);
		Assert.Equal(75f, player.mHealth);
		Assert.True(player.mInvincible);
		Assert.False(skeleton.mHasBeenKilled);

		player = Play(1, 85);
		skeleton = Find("Skeleton").GetComponent<Hazard>();
		// From 1.2 units away the attack kills the skeleton, hides it and spawns a bones clone.
		player.transform.position = skeleton.transform.position + new Vector3(-1.2f, -1, 0);
		Engine.Press(KeyCode.A);
		Engine.RunFrames(2);
		Assert.True(skeleton.mHasBeenKilled);
		Assert.False(skeleton.gameObject.activeSelf);
		Assert.NotNull(Find("SkeletonBones(Clone)"));
	}

	[Fact]
	public void J18_UpAtADoorTakesThePlayerToTheOtherDoor_DraculaDoorOnlyAfterBlackKnight()
	{
		Character player = Play(1, 150);
		// Holding up for three frames at the door at x 150 moves the player to x 170 at about
		// height 10, and control returns.
		Engine.SetKey(KeyCode.UpArrow, true);
		Engine.RunFrames(3);
		Engine.SetKey(KeyCode.UpArrow, false);
		Engine.RunSeconds(3);
		Assert.Equal(170f, player.transform.position.x, 1);
		Assert.InRange(player.transform.position.y, 9.9f, 10.5f);
		Assert.True(Platformer2DUserControl.playerHasControl);

		// Without BeatBlackKnight the level-5 door shows its locked text and holding up leaves the
		// player at x 100.
		player = Play(5, 100);
		Engine.RunFrames(3);
		Assert.Equal(Language.Get("draculaLockedByBlackKnight"), InventoryManager.instance.mTutorialText.text);
		InventoryManager.instance.HideTutorialText();
		Engine.SetKey(KeyCode.UpArrow, true);
		Engine.RunSeconds(3);
		Assert.Equal(100f, player.transform.position.x, 1);

		// With the key saved, the door plays Open on arrival. After 5.5 s, up leads to the room
		// entrance.
		player = Play(5, 100, 0.05f, "BeatBlackKnight");
		Engine.RunFrames(3);
		Assert.Contains("Open", Find("DraculaDoor").GetComponent<Animator>().triggersSet);
		Engine.RunSeconds(5.5f);
		Engine.SetKey(KeyCode.UpArrow, true);
		Engine.RunSeconds(3);
		Vector3 room = Find("DraculaRoomEntrance").transform.position;
		Assert.Equal(room.x, player.transform.position.x, 1);
	}

	[Fact]
	public void Rule_LockedDoorsStopThePlayer_OnlyTheirKeyOpensThem()
	{
		// The saved treasure1DoorTutorial key stops that tutorial from opening, which J21 shows it
		// does at this spot.
		Character player = Play(1, 44, 0.05f, "treasure1DoorTutorial");
		LockedDoor door1 = Find("TreasureDoor1").GetComponent<LockedDoor>();
		LevelTests.Walk(KeyCode.RightArrow, 1);
		// The closed door stops the player between x 47 and 49 and sets Scooby's hint.
		Assert.InRange(player.transform.position.x, 47f, 49f);
		Assert.False(door1.mOpened);
		Assert.True(GameManager.instance.mScooby.GetComponent<Animator>().GetBool("Hint"));
		// Walking back picks up the key, which is saved. Returning opens the door within 3 s,
		// disables its collider, shows the chest and lets the player pass x 51.
		LevelTests.Walk(KeyCode.LeftArrow, 0.7f);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1TreasureKey1"));
		LevelTests.Walk(KeyCode.RightArrow, 1);
		Engine.RunSeconds(3);
		Assert.True(door1.mOpened);
		Assert.False(door1.GetComponent<BoxCollider2D>().enabled);
		Assert.True(Find("TreasureChest1").activeSelf);
		LevelTests.Walk(KeyCode.RightArrow, 0.5f);
		Assert.True(player.transform.position.x > 51f);

		// Holding key 1 does not open the second door, which stops the player between x 67 and 69.
		player.transform.position = new Vector3(66, 0.05f, 0);
		LevelTests.Walk(KeyCode.RightArrow, 1);
		Assert.InRange(player.transform.position.x, 67f, 69f);
		Assert.False(Find("TreasureDoor2").GetComponent<LockedDoor>().mOpened);

		// Without key parts the boss door stops the player and shows its tutorial.
		player = Play(1, 280);
		LevelTests.Walk(KeyCode.RightArrow, 1);
		Assert.InRange(player.transform.position.x, 282f, 284f);
		Assert.Equal(Language.Get("bossDoorTutorial"), InventoryManager.instance.mTutorialText.text);
		Engine.Press(KeyCode.Escape);
		Engine.RunFrames(2);

		// With the parts, the door opens once, closes once behind the player, and turns its
		// collider back on.
		player = Play(1, 280, 0.05f, "Level1BossKeyParts");
		Animator bossDoor = Find("BossDoor").GetComponent<Animator>();
		LevelTests.Walk(KeyCode.RightArrow, 1.2f);
		Assert.True(player.transform.position.x > 288f);
		Assert.Single(bossDoor.triggersSet, "Open");
		Assert.Single(bossDoor.triggersSet, "Close");
		Assert.True(bossDoor.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void J19_SwitchOpensGateAndHintCameraPans_BuilderAssemblesWhileUpHeld()
	{
		// At x 140 the switch is pressed within three frames and the gate opens. The hint camera
		// then pans with time paused, passes x 148, and goes away as time resumes.
		Character player = Play(3, 140);
		Engine.RunFrames(3);
		Assert.True(Find("GateSwitch").GetComponent<Switch>().mPressed);
		Assert.Contains("Open", Find("SwitchGate").GetComponent<Animator>().triggersSet);
		Engine.RunSeconds(1);
		GameObject cam = Find("HintCamera");
		Assert.Equal(0f, Time.timeScale);
		Engine.RunFrames(45);
		Assert.True(cam.transform.position.x > 148f);
		Engine.RunSeconds(3);
		Assert.False(cam.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		player.transform.position = new Vector3(200, 0.05f, 0);
		// Holding up at the builder takes control away. After 3 s the three built pieces line up
		// in x with their targets, the collider is on and control returns.
		Engine.SetKey(KeyCode.UpArrow, true);
		Engine.RunFrames(3);
		Assert.False(Platformer2DUserControl.playerHasControl);
		Engine.RunSeconds(3);
		Engine.SetKey(KeyCode.UpArrow, false);
		Transform built = Find("BridgeBuilder").transform.GetChild(1);
		Assert.True(built.GetComponent<BoxCollider2D>().enabled);
		for (int i = 0; i < 3; i++)
			Assert.Equal(built.GetChild(i).position.x, Find("BridgeBuilder").transform.GetChild(0).GetChild(i).position.x, 1);
		Assert.True(Platformer2DUserControl.playerHasControl);
	}

	[Fact]
	public void J20_TrampolineAndPlatforms_ElevatorStopsAtTheTop_LavaResetsOnDeath()
	{
		// Starting at y 2 and walking right for 2 s ends grounded past x 125.
		Character player = Play(2, 120, 2);
		LevelTests.Walk(KeyCode.RightArrow, 2);
		Assert.True(player.transform.position.x > 125f && player.grounded);
		player.transform.position = new Vector3(135, 0.05f, 0);
		// A jump from x 135 lands on a surface at y 2.25.
		Engine.Press(KeyCode.Space);
		Engine.RunSeconds(1);
		Assert.True(player.grounded);
		Assert.Equal(2.25f, player.transform.position.y, 1);
		Engine.SetKey(KeyCode.RightArrow, true);
		Engine.RunSeconds(0.15f);
		Engine.Press(KeyCode.Space);
		// After a running jump to x 144.5, the breaking platform is replaced by rubble and the
		// player drops to y 0.
		BossTests.Until(() => player.transform.position.x >= 144.5f, 1);
		Engine.SetKey(KeyCode.RightArrow, false);
		Engine.RunSeconds(1.5f);
		Assert.True(Find("BreakingPlatform") == null && Find("PlatformRubble"));
		Assert.Equal(0f, player.transform.position.y, 1);

		player = Play(4, 180);
		Elevator elevator = Find("Elevator3").GetComponent<Elevator>();
		// Within 6 s the elevator is pressed, disables itself with the player at about y 12, and
		// marks Scooby as riding it.
		Engine.RunSeconds(6);
		Assert.True(elevator.mPressed);
		Assert.False(elevator.enabled);
		Assert.InRange(player.transform.position.y, 11.5f, 12.5f);
		Assert.True(GameManager.instance.mScooby.GetComponent<Scooby>().mOnElevator);

		player = Play(5, 250);
		GameObject lava = Find("Lava");
		float start = lava.transform.position.y;
		// Within 3 s the lava trigger is off. At x 270 the lava rises over 15 units in 9 s and
		// ends the game. The respawn puts the lava back at its start and turns the trigger on
		// again.
		Engine.RunSeconds(3);
		Assert.False(Find("LavaTrigger").GetComponent<BoxCollider2D>().enabled);
		player.transform.position = new Vector3(270, 0.05f, 0);
		Engine.RunSeconds(9);
		Assert.True(lava.transform.position.y > start + 15f);
		Assert.True(GameManager.instance.mGameOver);
		Engine.RunSeconds(8);
		Assert.False(GameManager.instance.mGameOver);
		Assert.Equal(start, lava.transform.position.y, 1);
		Assert.True(Find("LavaTrigger").GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void J21_TutorialTriggerShowsItsTextOnce_XOrEscapeCloses_MobileMarkersShowControls()
	{
		Play(1, 45);
		LevelTests.Walk(KeyCode.RightArrow, 1);
		// Walking from x 45 opens the treasure-door tutorial. Its X closes it, shrinking the box
		// to zero scale and resuming time.
		Assert.Equal(Language.Get("treasure1DoorTutorial"), InventoryManager.instance.mTutorialText.text);
		Assert.True(InventoryManager.instance.mTutorialX.GetComponent<Button>().HostClick());
		Engine.RunSeconds(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Vector3.zero, InventoryManager.instance.mTutorialBox.transform.localScale);

		Play(1, 88);
		Engine.SetKey(KeyCode.RightArrow, true);
		Engine.RunSeconds(1);
		Engine.SetKey(KeyCode.RightArrow, false);
		// The map tutorial at x 88 writes its key, pauses the game and shows the arrow.
		Assert.Equal(1, PlayerPrefs.GetInt("mapTutorial"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Language.Get("mapTutorial"), InventoryManager.instance.mTutorialText.text);
		Assert.True(InventoryManager.instance.mArrowImage.activeSelf);
		Engine.Press(KeyCode.Escape);
		Engine.RunFrames(2);
		Assert.Equal(1f, Time.timeScale);

		// This reload skips Boot, so the saved mapTutorial key stops the tutorial from appearing
		// again.
		Engine.LoadScene("Level1");
		Engine.RunFrames(2);
		GameManager.instance.player.transform.position = new Vector3(88, 0.05f, 0);
		Engine.SetKey(KeyCode.RightArrow, true);
		Engine.RunSeconds(1);
		Engine.SetKey(KeyCode.RightArrow, false);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(InventoryManager.instance.mArrowImage.activeSelf);

		// The mobile flag is set before the load. At x 94 the jump marker is removed and the jump
		// tutorial plays.
		Application.isMobilePlatform = true;
		Engine.LoadScene("Level1");
		Engine.RunFrames(2);
		GameManager.instance.player.transform.position = new Vector3(94, 0.05f, 0);
		Engine.RunFrames(3);
		Assert.Null(Find("JumpMarker"));
		Assert.True(GameManager.instance.character.mJumpingTutorial);
		Assert.Contains("Jump", InventoryManager.instance.mTutorialAnim.triggersSet);
	}
}
