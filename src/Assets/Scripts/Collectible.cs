using UnityEngine;

public class Collectible : MonoBehaviour {

	// spinning
	public Vector3 mRotateAmount;
	
	// bobbing
	public float mBobAmount;
	private float mInitHeight;
	private Vector3 mBobPosition;
	
	// scaling
	public Vector3 mScale;

	// this is the sprite for the players pickup inventory
	public Sprite mItemSprite;
	public Sprite mOffSprite;

	// the type of level item it is
	public CollectedOn onType;

	// type of collectable
	public CollectibleType type;

	// picked up bool
	public bool mHasBeenCollected = false;
	
	// has been collected since the last checkpoint
	public bool mCollectedSinceLastCheckPoint = false;
	private Transform mTrans;
	
	// Use this for initialization
	void Start () {
		// apply the y positions
		mBobPosition.x = transform.position.x;
		// x and z are fixed here; only y is recomputed each frame.
		mInitHeight = transform.position.y;
		mBobPosition.z = transform.position.z;

		// cache the transform
		mTrans = GetComponent<Transform>();
		
		// Disable on start unless this is the credits level. 
		if (Application.loadedLevelName != "Credits") {
			this.enabled = false;
		}
	}

	// what level is it found in
	public enum CollectedOn{
		/// <summary>
		/// CheckPointManager reads characters 6 to 10 of these names, so new entries must keep that
		/// layout and length.
		/// </summary>
		NotTreasure,
		Level1Item1,
		Level1Item2,
		Level2Item1,
		Level2Item2,
		Level3Item1,
		Level3Item2,
		Level4Item1,
		Level4Item2,
		Level5Item1,
		Level5Item2,
	}
	
	// collectible types
	public enum CollectibleType{
		ScoobySnack,
		GoldenScoobySnack,
		BossKey,
		DraculaKeyPart,
		SpecialItem1,
		SpecialItem2,
		TreasureItem1,
		TreasureItem2,
		Level1TreasureKey1,
		Level1TreasureKey2,
		Level2TreasureKey1,
		Level2TreasureKey2,
		Level3TreasureKey1,
		Level3TreasureKey2,
		Level4TreasureKey1,
		Level4TreasureKey2,
		Level5TreasureKey1,
		Level5TreasureKey2
	}

	void Update () {
		
		//this is the ccollectibles spinning & bobbing
		mTrans.Rotate(mRotateAmount);
		
		// Real time ignores timeScale, so bobbing continues while paused. Amplitude is mBobAmount,
		// and one cycle takes 2π/5 ≈ 1.26s. All collectibles bob in step.
		mBobPosition.y = mInitHeight + mBobAmount * Mathf.Sin ( Time.realtimeSinceStartup * 5);
		
		mTrans.position = mBobPosition;
		
	}

	// dont waste performance on keeping on when they cant be seen
	void OnBecameVisible(){
		enabled = true;
	}
	void OnBecameInvisible(){
		enabled = false;
	}
	
}
