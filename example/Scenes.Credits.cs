// Host side: plays the part of Unity's scene file for Credits.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the credits scene by filling CreditsManager's lists with runners, firework prefabs,
	/// bosses and treasures.
	/// </summary>
	static void RegisterCredits()
	{
		Engine.RegisterScene("Credits", () => {
			MainCamera();
			// A single wide solid ground; its top is at y=-3.5, just under the runners' feet.
			Box("Ground", new Vector3(100, -4, 0), new Vector2(1000, 1), null, false);

			GameObject cmGO = Make("CreditsManager");
			CreditsManager cm = cmGO.AddComponent<CreditsManager>();
			cmGO.AddComponent<AudioSource>().clip = new AudioClip("firework");
			string[] runners = { "Scooby", "Daphne", "Velma", "Fred", "Shaggy" };
			// Five runners at x = -12, -10, -8, -6 and -4, each with a body and a collider.
			for (int i = 0; i < runners.Length; i++) {
				GameObject runner = Make(runners[i]);
				runner.transform.position = new Vector3(-12 + 2 * i, -3, 0);
				runner.AddComponent<Animator>();
				runner.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
				runner.AddComponent<Rigidbody2D>();
				cm.mCharactersToMove.Add(runner);
			}
			for (int i = 1; i <= 2; i++) {
				GameObject firework = Make("Firework" + i);
				firework.AddComponent<ParticleSystem>();
				// Each firework is made in the scene and turned into a prefab; only the prefab
				// goes into the list.
				cm.mFireworks.Add(Engine.MakePrefab(firework));
			}
			cm.mFireworkTimerRange = new Vector2(0.5f, 2f);
			cm.mFireworkXRange = new Vector2(-4, 4);
			cm.mFireworkYRange = new Vector2(3, 6);
			cm.mFireworkSoundRange = new Vector2(0.8f, 1.2f);
			cm.mMusic = Make<AudioSource>("Music").gameObject;
			cm.mFireworkSounds = Make<AudioSource>("FireworkSounds").gameObject;
			string[] bosses = { "Mummy", "SwampMonster", "HeadlessHorseman", "Zombie", "BlackKnight", "Dracula" };
			for (int i = 0; i < bosses.Length; i++) {
				SkeletonAnimator boss = Make<SkeletonAnimator>(bosses[i]);
				// Six bosses spaced 3 apart, from x=-7.5 to x=7.5, at y=2.
				boss.transform.position = new Vector3(-7.5f + 3 * i, 2, 0);
				cm.mEnemies.Add(boss.gameObject);
			}
			for (int i = 0; i < 10; i++) {
				// Two treasures per level: i/2+1 is the level and i%2+1 the item, so i=7 gives
				// "Level4Item2".
				GameObject treasure = Make("Level" + (i / 2 + 1) + "Item" + (i % 2 + 1));
				treasure.transform.position = new Vector3(-7 + 1.5f * i, 0, 0);
				treasure.AddComponent<SpriteRenderer>().sprite = new Sprite(treasure.name);
				Collectible item = treasure.AddComponent<Collectible>();
				// onType takes the values 1 to 10 in order, while type alternates between
				// TreasureItem1 and TreasureItem2.
				item.onType = (Collectible.CollectedOn)(i + 1);
				item.type = i % 2 == 0 ? Collectible.CollectibleType.TreasureItem1 : Collectible.CollectibleType.TreasureItem2;
				item.mRotateAmount = new Vector3(0, 2, 0);
				item.mBobAmount = 0.1f;
				// Every treasure gets sparkles except i=5..7 (Level3Item2, Level4Item1 and
				// Level4Item2).
				if (i < 5 || i > 7)
					Make<ParticleSystem>("Sparkles", treasure.transform);
				cm.mTreasures.Add(treasure);
			}
		});
	}
}
