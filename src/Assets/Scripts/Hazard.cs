/*
 * Handles a hazard that damages a touching character and dies when hit by a weapon. Awake records
 * the spawn point and prepares an optional death effect. TakeDamage lowers health, and at zero
 * either plays a hurt reaction for objects that have Movement or deactivates the rest. It then
 * runs the death effect or spawns a death prefab. The two killed flags block any further damage.
 */
using UnityEngine;

public class Hazard : MonoBehaviour {

	public float mDamage = 0f;
	public Vector3 mStartPosition;
	public float mHealth = 100f;
	public bool mHasBeenKilled = false;
	public bool mKilledSinceLastCheckpoint = false;
	public GameObject mDeathPrefab;
	public GameObject mDeathEffectPrefab;
	private DeathEffect mDeathEffect;
	
	private Transform mPositionForProjector;
	
	public AudioClip[] m_soundDie;
	
	void Awake () {
		// OnEnable puts the hazard back at this point, but only while it has not been killed.
		mStartPosition = transform.position;
		FindDeathEffect ();
	}
	void Start () {
		Transform gravCollider = transform.FindChild ("GravityCollider");
		if (gravCollider) {
			// Places the gravity child mColliderHeight above the pivot, for example at (0, 0.29,
			// 0) with the default value.
			gravCollider.localPosition = new Vector3 (0f, mColliderHeight, 0f);
		}
	}
	void FindDeathEffect () {
		if (mDeathEffectPrefab) {
			if (mDeathEffectPrefab.GetComponent<DeathEffect> ().mEffectType == DeathEffect.EffectType.Project) {
				mPositionForProjector = transform.FindChild ("PositionForProjector");
				if(!mPositionForProjector){
					Debug.LogError ("Ghost needs a PositionForProjector child");
					return;
				}
				// The field is replaced by the spawned instance, so from here on it refers to the
				// scene copy rather than the prefab asset.
				mDeathEffectPrefab = Instantiate (mDeathEffectPrefab) as GameObject;
				mDeathEffectPrefab.transform.position = mPositionForProjector.position;
				
				mDeathEffect = mDeathEffectPrefab.GetComponent<DeathEffect> ();
				mDeathEffect.mProjectorToFollow = transform;
				// Mirrors the effect horizontally when the projector point sits to the right of
				// the hazard.
				if(mPositionForProjector.position.x > gameObject.transform.position.x){
					Vector3 scale = mDeathEffectPrefab.transform.localScale;
					scale.x *= -1f;
					mDeathEffectPrefab.transform.localScale = scale;
				}
			}else if (mDeathEffectPrefab.GetComponent<DeathEffect> ().mEffectType == DeathEffect.EffectType.Robot) {
				mDeathEffect = mDeathEffectPrefab.GetComponent<DeathEffect> ();
			}
		}
	}
	
	public float mColliderHeight = 0.29f;
	
	void OnEnable () {
		if (!mHasBeenKilled) {
			transform.position = mStartPosition;
		}
	}
	public void TakeDamage (float _damage) {
		// Either flag makes later hits do nothing, so the death sequence runs only once.
		if (mHasBeenKilled || mKilledSinceLastCheckpoint) {
			return;
		}
		mHealth -= _damage;
		if (mHealth <= 0f) {
			mHasBeenKilled = true;
			SoundManager.instance.PlayClip(SoundManager.instance.m_GhostDeath);
			if (GetComponent<Movement> ()) {
				//spook !
				mKilledSinceLastCheckpoint = true;
				Vector3 newScale = transform.localScale;
				// Sets the sign of the x scale from the character's side: positive when the
				// character is to the right, negative otherwise.
				if(GameManager.instance.character.transform.position.x > transform.position.x){
					if(newScale.x < 0f){
						newScale.x *= -1f;
					}
				}else{
					if(newScale.x > 0f){
						newScale.x *= -1f;
					}
				}
				transform.localScale = newScale;
				
				if (GetComponent<Animator> ()) {
					GetComponent<Animator> ().SetTrigger ("Hurt");
				}
			} else {
				//kill it
				mKilledSinceLastCheckpoint = true;
				gameObject.SetActive (false);
			}
			LivingObject livingObject = GetComponent<LivingObject> ();
			if (livingObject) {
				livingObject.KillObject ();
			}
			
			if (mDeathEffect) {
				mDeathEffect.KillEffect (gameObject);
			}else if (mDeathPrefab) {
				ChangeToDeathPrefab ();
			}
		}
	}
	void ChangeToDeathPrefab () {
		GameObject newDeath = Instantiate (mDeathPrefab, transform.position, mDeathPrefab.transform.rotation) as GameObject;
		if (PlayerPrefs.GetInt ("Mute") == 1 && newDeath.GetComponent<AudioSource>()) {
				newDeath.GetComponent<AudioSource>().enabled = false;
		}
		ExplodeBones explodeBones = newDeath.GetComponent<ExplodeBones> ();
		// Negates the blast's horizontal range when the remains spawn to the right of the
		// character, which mirrors the blast direction.
		if (newDeath.transform.position.x > GameManager.instance.character.transform.position.x) {
			explodeBones.mXRange *= -1f;
		}
		explodeBones.BlastObject (true);
		gameObject.SetActive (false);
	}
	void OnTriggerStay2D (Collider2D _other) {
		if (_other.GetComponent<Character> () && !_other.GetComponent<Character>().mInvincible) {
			if (!mHasBeenKilled) {
				_other.GetComponent<Character> ().TakeDamage (mDamage, GetComponent<BoxCollider2D> ());
			}
		}
	}
	void OnTriggerEnter2D (Collider2D _other) {
		if (_other.name == "Weapon") {
			TakeDamage (100f);
		}
	}
	
}
