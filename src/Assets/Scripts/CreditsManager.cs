using UnityEngine;
using System.Collections.Generic;

public class CreditsManager : MonoBehaviour {
	
	/// <summary>
	/// Element 0 leads. Its x ends the credits and places fireworks, so the list must not be empty.
	/// </summary>
	public List<GameObject> mCharactersToMove = new List<GameObject>();

	// fireworks
	public List<GameObject> mFireworks = new List<GameObject>();
	public Vector2 mFireworkTimerRange;
	public Vector2 mFireworkXRange;
	public Vector2 mFireworkYRange;
	public Vector2 mFireworkSoundRange;
	public float mFireworkTimer;
	public int index;
	
	// sound
	public GameObject mMusic;
	public GameObject mFireworkSounds;
	
	// enemies and treasures
	public List<GameObject> mEnemies = new List<GameObject>();
	public List<GameObject> mTreasures = new List<GameObject>();

	// loading
	bool mLoading=false;
	private GameObject mCurrentChar = null;
	
	// Use this for initialization
	void Start () {
		moveCharacters();

		// fade in music & sounds
		if (PlayerPrefs.GetInt("Mute") == 0) {
			// iTween fades each source's volume (music to 1, fireworks to 0.3) over 2 seconds.
			iTween.AudioTo(mMusic, 1, 1, 2);
			iTween.AudioTo(mFireworkSounds, 0.3f, 1, 2);
		}

		// Initial time for a firework
		mFireworkTimer=Random.Range(mFireworkTimerRange.x, mFireworkTimerRange.y);

		// what enmies have we beat?
		checkEnemies();

		// what treasures have we gotten?
		checkTreasures();
		
	}

	// Update is called once per frame
	void FixedUpdate () {

		// this is for the firework particles 
		// im so happy they worked!!! huzzah
		mFireworkTimer -= Time.fixedDeltaTime;
		if(mFireworkTimer < 0){
			spawnFirework();
		}
		
		/* if the creadits end then it leads to the map screen when the last dude is at 
		*  190ish that 1024x768 area of the image, idk the image cut it off purposfully tho 
		*/
		if(mCharactersToMove[0].transform.position.x > 190 && !mLoading){
			// LoadMap sets mLoading, so the fade and load start only once even though x stays
			// above 190.
			LoadMap();
		}
	}

	// load the map when credits finish
	public void LoadMap(){
		Fade.instance.FadeAndLoad("Map", 0.75f, true);
			
		// Fade Out my music & sounds
		if (PlayerPrefs.GetInt("Mute") == 0) {
			// The music drops to half volume over 0.5 s as the fade begins.
			iTween.AudioTo(mMusic, 0.5f, 1, 0.5f);
			iTween.AudioTo(mFireworkSounds, 1, 1, 0.5f);
		}
		
		// load map level now & stop credits starting next 
		mLoading=true;
	}
	
	// enemies have been beat or not
	private void checkEnemies(){
		// if the player hasnt cleared the boss then his body turns black
		// otherwise he's returned to normal
		if(PlayerPrefs.GetInt("Level1Completed")==0){
			// Zero r, g and b draws the skeleton black. mEnemies needs six entries in this order:
			// levels 1–4, then BlackKnight, then Dracula.
			mEnemies[0].GetComponent<SkeletonAnimator>().skeleton.r=0;
			mEnemies[0].GetComponent<SkeletonAnimator>().skeleton.g=0;
			mEnemies[0].GetComponent<SkeletonAnimator>().skeleton.b=0;
		}
		
		if(PlayerPrefs.GetInt("Level2Completed")==0){
			mEnemies[1].GetComponent<SkeletonAnimator>().skeleton.r=0;
			mEnemies[1].GetComponent<SkeletonAnimator>().skeleton.g=0;
			mEnemies[1].GetComponent<SkeletonAnimator>().skeleton.b=0;
		}
		
		if(PlayerPrefs.GetInt("Level3Completed")==0){
			mEnemies[2].GetComponent<SkeletonAnimator>().skeleton.r=0;
			mEnemies[2].GetComponent<SkeletonAnimator>().skeleton.g=0;
			mEnemies[2].GetComponent<SkeletonAnimator>().skeleton.b=0;
		}
		
		if(PlayerPrefs.GetInt("Level4Completed")==0){
			mEnemies[3].GetComponent<SkeletonAnimator>().skeleton.r=0;
			mEnemies[3].GetComponent<SkeletonAnimator>().skeleton.g=0;
			mEnemies[3].GetComponent<SkeletonAnimator>().skeleton.b=0;
		}
		
		if(PlayerPrefs.GetInt("BeatBlackKnight")==0){
			mEnemies[4].GetComponent<SkeletonAnimator>().skeleton.r=0;
			mEnemies[4].GetComponent<SkeletonAnimator>().skeleton.g=0;
			mEnemies[4].GetComponent<SkeletonAnimator>().skeleton.b=0;
		}
		
		if(PlayerPrefs.GetInt("BeatDracula")==0){
			mEnemies[5].GetComponent<SkeletonAnimator>().skeleton.r=0;
			mEnemies[5].GetComponent<SkeletonAnimator>().skeleton.g=0;
			mEnemies[5].GetComponent<SkeletonAnimator>().skeleton.b=0;
		}
	}

	// has the treasure been picked up or not
	private void checkTreasures(){
		// check Level1Item1
		if(PlayerPrefs.GetInt("Level1Item1")==0){
			// Entry i maps to Level(i/2+1)Item(i%2+1), so entry 3 is Level2Item2. mTreasures needs
			// ten entries.
			mTreasures[0].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[0].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
		
		// check Level1Item2
		if(PlayerPrefs.GetInt("Level1Item2")==0){
			mTreasures[1].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[1].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
		
		//check Level2Item1
		if(PlayerPrefs.GetInt("Level2Item1")==0){
			mTreasures[2].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[2].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
		
		// check Level2Item2
		if(PlayerPrefs.GetInt("Level2Item2")==0){
			mTreasures[3].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[3].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
		
		// check Level3Item1
		if(PlayerPrefs.GetInt("Level3Item1")==0){
			mTreasures[4].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[4].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
		
		// check Level3Item2
		if(PlayerPrefs.GetInt("Level3Item2")==0){
			// Only the sprite is darkened here, so child particles stay active.
			mTreasures[5].GetComponentInChildren<SpriteRenderer>().color=Color.black;
		}
		
		// check Level4Item1
		if(PlayerPrefs.GetInt("Level4Item1")==0){
			mTreasures[6].GetComponentInChildren<SpriteRenderer>().color=Color.black;
		}
		
		// check Level4Item2
		if(PlayerPrefs.GetInt("Level4Item2")==0){
			mTreasures[7].GetComponentInChildren<SpriteRenderer>().color=Color.black;
		}
		
		// check Level5Item1
		if(PlayerPrefs.GetInt("Level5Item1")==0){
			mTreasures[8].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[8].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
		
		// check Level5Item2
		if(PlayerPrefs.GetInt("Level5Item2")==0){
			mTreasures[9].GetComponentInChildren<SpriteRenderer>().color=Color.black;
			mTreasures[9].GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each character walks right at 6 units/s while its vertical speed is kept. A leader starting
	/// at x 10 passes 190 after about 30 s if nothing slows it.
	/// </summary>
	private void moveCharacters(){
		for(int i=0; i<mCharactersToMove.Count; i++){
			mCharactersToMove[i].GetComponent<Animator>().SetFloat("VSpeed", 0f);
			mCharactersToMove[i].GetComponent<Rigidbody2D>().velocity = new Vector2(6, mCharactersToMove[i].GetComponent<Rigidbody2D>().velocity.y);
			mCharactersToMove[i].GetComponent<Animator>().SetFloat("Speed", 1f);
		}
	}
	
	/// <summary>
	/// The integer Random.Range excludes its maximum, so the index stays within mFireworks. An
	/// empty list throws.
	/// </summary>
	private void spawnFirework(){
		//select random firework
		int index = Random.Range(0, mFireworks.Count);
		
		// instantiate random firework
		GameObject firework = Instantiate(mFireworks[index], 
			        new Vector3(Random.Range(mFireworkXRange.x, mFireworkXRange.y), Random.Range(mFireworkYRange.x, mFireworkYRange.y), 10) 
			        + mCharactersToMove[0].transform.position, 
			        transform.rotation) as GameObject;
		
		// Set firework timer
		mFireworkTimer = Random.Range(mFireworkTimerRange.x, mFireworkTimerRange.y);
		
		// destroy firework
		Destroy(firework,5);

		// Play firework sound
		if (PlayerPrefs.GetInt("Mute") == 0) {
			// A random pitch per burst keeps repeated firework sounds from matching.
			GetComponent<AudioSource>().pitch = Random.Range(mFireworkSoundRange.x, mFireworkSoundRange.y);
			GetComponent<AudioSource>().Play();
		}
	}

	// lands the character
	private void landCharacter(){
		mCurrentChar.GetComponent<Animator>().SetBool("Ground", true);
	}
}
