using UnityEngine;
using System.Collections.Generic;

public class CheckPointManager : MonoBehaviour {

	public static CheckPointManager instance;

	// hazards
	public List<Hazard> mHazards = new List<Hazard>();

	// level Collectibles
	public List<Collectible> mCollectibles = new List<Collectible>();
	
	// boss
	public Boss mBoss;
	public BossTrigger mBossTrigger;
	public GameObject mBossPrefab;
	
	// in level_4 after you die for the first time the slime falls from the ceiling and goes back,
	// this is to reset it after death
	public LavaTrigger mLava;
	
	//is in or not 'cuase the boss at the end of level 1 (MummySquid) is twice in this level, tricky boss bastard
	public GameObject mBossBK;
	public GameObject mBossDrac;
	
	// Set Instance
	void Awake (){
		// The last CheckPointManager to wake becomes the shared instance.
		instance = this;
	}
	// Use this for initialization
	void Start () {
		foreach(Hazard h in GameObject.FindObjectsOfType(typeof(Hazard))) 
			mHazards.Add(h);

		mBoss = FindObjectOfType(typeof(Boss)) as Boss;
		mBossTrigger = FindObjectOfType(typeof(BossTrigger)) as BossTrigger;

		foreach(Collectible c in GameObject.FindObjectsOfType(typeof(Collectible))) 
			mCollectibles.Add(c);
		
		TurnOnCollectibles(true);
	}
	
	// turns on the enemies, and resets hazards if they have been killed but you havent hit a checkpoint since then
	// resets the Boss and the trap doors in the hub level
	public void TurnOnEnemies () {
		for (int i = 0; i < mHazards.Count; i++) {
			// Kills from before the last checkpoint stay dead. Kills since then are revived and
			// their flags cleared.
			if (mHazards[i].mHasBeenKilled && !mHazards[i].mKilledSinceLastCheckpoint) {
				mHazards[i].gameObject.SetActive(false);
			}else if (mHazards[i].mHasBeenKilled && mHazards[i].mKilledSinceLastCheckpoint) {
				mHazards[i].mKilledSinceLastCheckpoint = false;
				mHazards[i].mHasBeenKilled = false;
				mHazards[i].gameObject.SetActive(true);
			}else{
				mHazards[i].gameObject.SetActive(true);
			}
		}
		
		// Assumes a boss exists in every level. BossReset replaces mBoss with the new instance.
		mBoss.BossReset();
		
		if(mLava){
			mLava.Reset();
		}
		
		if(mBossTrigger){
			mBossTrigger.GetComponent<BoxCollider2D>().enabled = true;
			// in the hub level theres two trapdoors under the boss key turret, this resets them when you after you die
			if(GameObject.Find("BossTrapDoor")){
				// GameObject.Find returns only active objects, so each call hides one still-active
				// trap door.
				GameObject.Find("BossTrapDoor").SetActive(false);
			}
		}
	}
	
	// turns on the collectibles that havent been collected & if the level is starting it loads inventory items into the game/loads them onto the hud
	// then it just checks if the item has been collected since the last checkpoint resets them
	public void TurnOnCollectibles (bool _levelStart) {
		
		for (int i = 0; i < mCollectibles.Count; i++) {
			// loads especial item sprites onto the inventory bar & makes instances of them for the catpets to carry around
			if(mCollectibles[i].GetComponent<Collectible>().onType.ToString().Substring(6,5) == "Item1"){
				InventoryManager.instance.mTreasureItem1GO = mCollectibles[i].gameObject;
			}
			else if(mCollectibles[i].GetComponent<Collectible>().onType.ToString().Substring(6,5) == "Item2"){
				InventoryManager.instance.mTreasureItem2GO = mCollectibles[i].gameObject;
			}
			
			//checks if the the object has been picked up
			if(PlayerPrefs.GetInt(Application.loadedLevelName + mCollectibles[i].name ) == 1){
				
				//adds the collectible to the inventory UI in game if they have been picked up
				if (_levelStart) {
					if (mCollectibles[i].type == Collectible.CollectibleType.GoldenScoobySnack) {
						InventoryManager.instance.mGoldenScoobySnacksCollected += 1;
					}
					else if (mCollectibles[i].type == Collectible.CollectibleType.ScoobySnack) {
						InventoryManager.instance.mScoobySnacksCollected += 1;
					}
					else if (mCollectibles[i].type == Collectible.CollectibleType.BossKey) {
						InventoryManager.instance.mBossKeyCollected = true;
					}
					else if (mCollectibles[i].type == Collectible.CollectibleType.DraculaKeyPart) {
						InventoryManager.instance.mDraculaKeyPartCollected = true;
					}
				}
				mCollectibles[i].gameObject.SetActive(false);
				
			//checks if they have been picked up since the last checkpoint
			}else if (mCollectibles[i].mHasBeenCollected && mCollectibles[i].mCollectedSinceLastCheckPoint) {
				mCollectibles[i].mCollectedSinceLastCheckPoint = false;
				mCollectibles[i].mHasBeenCollected = false;
				
				//turns on the gameobject since its been collected
				mCollectibles[i].gameObject.SetActive(true);
				
				//turns the collider on
				mCollectibles[i].GetComponent<CircleCollider2D>().enabled = true;
				
				//if it was picked up since the last checkpoint then it removes it from the count in the HUD
				if (mCollectibles[i].type == Collectible.CollectibleType.GoldenScoobySnack) {
					InventoryManager.instance.mGoldenScoobySnacksCollected -= 1;
				}
				else if (mCollectibles[i].type == Collectible.CollectibleType.ScoobySnack) {
					InventoryManager.instance.mScoobySnacksCollected -= 1;
				}
				else if (mCollectibles[i].type == Collectible.CollectibleType.BossKey) {
					InventoryManager.instance.mBossKeyCollected = false;
				}
				else if (mCollectibles[i].type == Collectible.CollectibleType.DraculaKeyPart) {
					InventoryManager.instance.mDraculaKeyPartCollected = false;
				}
			}else{
				mCollectibles[i].gameObject.SetActive(true);
				//turns the collider on
				mCollectibles[i].GetComponent<CircleCollider2D>().enabled = true;
			}
			

		}
		//resets the values in the hud
		InventoryManager.instance.ResetUI();
	}


	public void SaveData(Transform _trans=null){

		// set respawn position
		if(_trans){
			// The spawn point sits 1.1 units in front of the checkpoint on z.
			GameManager.instance.mPlayerSpawnPosition = _trans.position - new Vector3(0,0,1.1f);
		}
				
		// organize hazards
		for (int i = 0; i < mHazards.Count; i++) {
			
			if (mHazards[i].mHasBeenKilled && mHazards[i].mKilledSinceLastCheckpoint) {
				
				// Clearing the flag makes the kill or pickup permanent for later deaths. Only
				// collectibles are written to PlayerPrefs.
				mHazards[i].mKilledSinceLastCheckpoint = false;

			}
		}
		
		// organize collectibles
		for (int i = 0; i < mCollectibles.Count; i++) {
			
			if (mCollectibles[i].mHasBeenCollected && mCollectibles[i].mCollectedSinceLastCheckPoint) {
				
				mCollectibles[i].mCollectedSinceLastCheckPoint = false;

			}
			
			// Save on collected start method
			if(mCollectibles[i].mHasBeenCollected){
				PlayerPrefs.SetInt(Application.loadedLevelName + mCollectibles[i].name, 1);
			}
		}
		
		
	}
}
