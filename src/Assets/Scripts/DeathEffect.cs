using UnityEngine;

public class DeathEffect : MonoBehaviour {
	
	// this is the general way you kill things
	[Header("Common")]
	public EffectType mEffectType;
	private GameObject mOriginalObject;
	
	// Projector Setting 
	[Header("Projector")]
	public Transform mProjectorToFollow;
	public Transform mProjectorLight;
	public GameObject mProjectorGlow;
	public GameObject mProjectorPoof;
	private float mFlickerTimer;
	private float mFlickerTimerMax;
	private float mTotalFlickerTime;
	private bool mFlickering;
	
	//Robot settings
	[Header("Robot")]
	public GameObject mDeathExplosionPrefab;
	private float mSmokingTime;

	public enum EffectType{
		Project,
		Puppet,
		Robot
	}
	
	//Updates every frame
	void Update () {
		
		// follows the projector
		// I'm sure there is a way to do this as a child
		// but i've yet to try it :)
		if(mProjectorLight){
			Vector2 diff =  mProjectorToFollow.position - transform.position;
			float angle = Vector2.Angle(Vector2.up, diff);

			// Check if in left side of screen
			if(mProjectorToFollow.position.x > transform.position.x){
				// Vector2.Angle is unsigned, 0 to 180. Targets to the right are mirrored so the
				// light turns clockwise, e.g. directly right gives 90, which becomes 270.
				angle = 360 - angle;		
			}
			
			// Set rotation of object
			mProjectorLight.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
		
		// if its a projector its the one that flickers, 
		if(mEffectType == EffectType.Project){
			if(mFlickering){
				mFlickerTimer += Time.deltaTime;
				mTotalFlickerTime += Time.deltaTime;
				if(mFlickerTimer > mFlickerTimerMax){
					mFlickerTimer = 0;
					// After the first 0.5s wait, toggles come every 0 to 0.15s until 2s in total
					// have passed.
					mFlickerTimerMax = Random.Range(0 , 0.15f);
					Flicker();
				}
				
				if(mTotalFlickerTime >= 2){
					mFlickering = false;
					mProjectorLight.gameObject.SetActive(false);
					mProjectorGlow.gameObject.SetActive(false);
					// After the flicker the light and glow stay off and the poof plays where the
					// enemy stood, silenced when muted.
					mProjectorPoof.transform.position = mOriginalObject.transform.position;
					if(PlayerPrefs.GetInt("Mute") == 1 && mProjectorPoof.GetComponent<AudioSource>()){
						mProjectorPoof.GetComponent<AudioSource>().enabled = false;
					}
					mProjectorPoof.SetActive(true);
					if(mOriginalObject){
						mOriginalObject.SetActive(false);
					}
				}
			}
		}
		
		// if its a robot it gets turned offf & explodes into smoke
		if(mEffectType == EffectType.Robot){
			mSmokingTime += Time.deltaTime;
			// Deactivating the parent also deactivates this object, so this swap happens once.
			if(mSmokingTime > 2){
				ChangeToDeathPrefab();
			}
		}
	}
	
	// This enables and disables objects
	public void KillEffect(GameObject enemy){
		mOriginalObject = enemy;
		Movement mov = mOriginalObject.GetComponent<Movement>();
		
		// This disables the enemy collider
		if(mOriginalObject.GetComponent<Collider2D>()){
			mOriginalObject.GetComponent<Collider2D>().enabled = false;
		}
		
		// This disables the enemy weapon collider and movement
		if(mov){
			if(mov.mWeaponCollider){
				mov.mWeaponCollider.enabled = false;
			}
			mOriginalObject.GetComponent<Movement>().enabled = false;
		}
		
		// This sets the enemy to kinematic, no more collisions
		if(mOriginalObject.GetComponent<Rigidbody2D>()){
			mOriginalObject.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		
		// This is for the projectors
		if(mEffectType == EffectType.Project){
			mFlickering = true;
			mFlickerTimerMax = 0.5f;
		}
		
		// This is for the robot catpet
		if(mEffectType == EffectType.Robot){
			mOriginalObject.GetComponent<Animator>().SetTrigger("Idle");
			// Activating this object starts Update, which begins the 2s smoking count.
			this.gameObject.SetActive(true);
		}
		
	}

	// Turns off and on the projector items
	private void Flicker(){
		mProjectorLight.gameObject.SetActive(!mProjectorLight.gameObject.activeSelf);
		// Glow and enemy follow the light's new state, so all three blink together.
		mProjectorGlow.gameObject.SetActive(mProjectorLight.gameObject.activeSelf);

		if(mOriginalObject){
			mOriginalObject.SetActive(mProjectorLight.gameObject.activeSelf);
		}
	}

	// Changes the robot into smoke explosion dust
	private void ChangeToDeathPrefab(){
		this.transform.parent.gameObject.SetActive(false);
		GameObject bones = Instantiate(mDeathExplosionPrefab, transform.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
		if(PlayerPrefs.GetInt("Mute") == 1 && bones.GetComponent<AudioSource>()){
			bones.GetComponent<AudioSource>().enabled = false;
		}
		// This just handles which way the smoke blows
		// Otherwise theres two ExplodeBones scripts nothin major
		ExplodeBones blastBones = bones.GetComponent<ExplodeBones>();
		if(mEffectType != DeathEffect.EffectType.Robot){
			if(bones.transform.position.x > GameManager.instance.character.transform.position.x){
				blastBones.mXRange = blastBones.mXRange *-1;
			}
			blastBones.BlastObject(true);
		}else{
			blastBones.BlastObject(false);
		}

	}
	
	// This is for the projectors
	// if you hit the projector with a weapon objects it damages it
	void OnTriggerEnter2D(Collider2D _other){
		if(mEffectType == EffectType.Project && _other.name == "Weapon"){
			// Hitting the projector deals 100 damage to the hazard it follows.
			mProjectorToFollow.GetComponent<Hazard>().TakeDamage(100);
		}
	}
	
}
