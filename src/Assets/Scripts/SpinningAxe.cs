/*
 * Thrown axe hazard that spins up, launches toward the player character with a physics force, and
 * reacts to whatever it touches. A value tween raises mRotateSpeed from 0 to 20 over mSpinTime.
 * FixedUpdate turns that speed into accumulated rotation, and the tween's completion calls
 * launchAxe. Launch starts in Start, or, when mActivateOnDistance is set, once the character comes
 * within mActivationDistance. On contact, ground stops or removes the axe depending on its flags,
 * a falling boomerang bounces toward the boss, an unlaunched axe hurts the ZombieBoss, and any axe
 * damages a character that is not invincible.
 */
using UnityEngine;

public class SpinningAxe : MonoBehaviour
{
	public float mMoveSpeed;
	public bool mRotate;
	public bool mRotateClockwise;
	public float mRotateSpeed;
	public float mDamage = 25f;
	public float mSpinTime = 2f;
	public bool mLaunched;
	public bool mBlackKnight;
	public bool mBoomerang;
	private Rigidbody2D rb;
	private Vector2 mInitPos;
	private Transform trans;
	private Vector3 mRot;
	private Vector2 mTargetPos;
	private float mLerpTime;
	public ParticleSystem mParticleSystem;

	public bool mActivateOnDistance;
	public float mActivationDistance;
	public Vector3 mMoveToOnActivation;

	public AudioClip[] mSoundWhenHitGround;
	public AudioSource mSpinningLoop;

	void Awake()
	{
		trans = GetComponent<Transform>();
		rb = GetComponent<Rigidbody2D>();
	}

	void Start()
	{
		if (!mActivateOnDistance)
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 20, "time", mSpinTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "tweenRotateSpeed", "onupdatetarget", gameObject, "oncomplete", "launchAxe", "oncompletetarget", gameObject));
			// Setting mLaunched here keeps the distance check in FixedUpdate from starting a
			// second spin-up.
			mLaunched = true;
		}
	}

	void FixedUpdate()
	{
		if (Vector3.Distance(trans.position, GameManager.instance.character.transform.position) < mActivationDistance && !mLaunched)
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 20, "time", mSpinTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "tweenRotateSpeed", "onupdatetarget", gameObject, "oncomplete", "launchAxe", "oncompletetarget", gameObject));
			// During spin-up the axe also drifts by mMoveToOnActivation, measured from where it
			// stood when activated.
			iTween.MoveTo(gameObject, iTween.Hash("position", trans.position + mMoveToOnActivation, "time", mSpinTime, "easetype", iTween.EaseType.easeInOutQuad));
			mLaunched = true;
		}
		if (mRotate)
		{
			if (mRotateClockwise)
			{
				// mRotateSpeed is the number of degrees added per physics step, so at the tween's
				// final value of 20 the axe turns 20 degrees each step.
				mRot += new Vector3(0, 0, -mRotateSpeed);
			}
			else
			{
				mRot += new Vector3(0, 0, mRotateSpeed);
			}
			trans.rotation = Quaternion.Euler(mRot);
		}
	}

	void tweenRotateSpeed(float _amount)
	{
		mRotateSpeed = _amount;
	}

	void launchAxe()
	{
		mLaunched = true;
		mInitPos = trans.position;
			// The axe aims two units above the character's position at launch time. The direction
			// is normalized so that mMoveSpeed alone sets the size of the force.
			mTargetPos = GameManager.instance.character.transform.position + new Vector3(0, 2, 0);
			rb.AddForce(Vector3.Normalize(mTargetPos - mInitPos) * mMoveSpeed);
	}

	void OnTriggerEnter2D(Collider2D _other)
	{
		// After game over, contacts are ignored.
		if (GameManager.instance.mGameOver)
		{
			return;
		}
		// A plain axe that hits Ferr2D ground is deactivated, leaves a particle effect and a
		// sound, and mutes its spin loop.
		if (_other.GetComponent<Ferr2D_Path>() && !mBoomerang && !mBlackKnight)
		{
			mRotate = false;
			mLaunched = false;
			rb.velocity = Vector3.zero;
			gameObject.SetActive(false);
			
			if (mParticleSystem) Instantiate(mParticleSystem, trans.position, trans.rotation);

			SoundManager.instance.PlayClip(mSoundWhenHitGround);

			if(mSpinningLoop != null){mSpinningLoop.mute = true;}
		}
		else if (_other.GetComponent<Ferr2D_Path>() && !mBoomerang && mBlackKnight)
		{
			// A Black Knight axe stops and stays where it landed, still active.
			mRotate = false;
			mLaunched = false;
			rb.velocity = Vector3.zero;

			SoundManager.instance.PlayClip(mSoundWhenHitGround);

			if(mSpinningLoop != null){mSpinningLoop.mute = true;}
		}
		else if (_other.GetComponent<Ferr2D_Path>())
		{
			// A boomerang bounces only while falling. It is pushed along the line from the point
			// it was aimed at toward the boss, and clearing mLaunched lets the boss hit below
			// count.
			if (rb.velocity.y < 0 && mBoomerang)
			{
				rb.velocity = Vector3.zero;
				mLaunched = false;
				rb.AddForce(Vector3.Normalize((Vector2)GameManager.instance.mBoss.transform.position - mTargetPos) * mMoveSpeed);
			}
		}

		// Any axe with mLaunched false hurts the boss: it fires both Hurt triggers, deactivates
		// mPlatTrans, sets phase five and knocks the boss back with force (-400, 160). Disabling
		// the axe's own collider stops it from hitting twice.
		if (_other.GetComponent<ZombieBoss>() && !mLaunched)
		{
			SoundManager.instance.PlayClip(mSoundWhenHitGround);
			GameManager.instance.mBoss.GetComponent<Animator>().SetTrigger("Hurt");
			ZombieBoss _boss = GameManager.instance.mBoss.GetComponent<ZombieBoss>();
			_boss.mPlatTrans.gameObject.SetActive(false);
			_boss.mAnimTree.SetTrigger("Hurt");
			_boss.mCurrentPhase = Boss.Phases.five;
			_boss.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, .4f, 0) * 400);
			GetComponent<BoxCollider2D>().enabled = false;
			_boss.mSpawnTimer = 2;
		}

		if (_other.GetComponent<Character>() && !_other.GetComponent<Character>().mInvincible)
		{
			// The axe passes its own collider along with mDamage.
			_other.GetComponent<Character>().TakeDamage(mDamage, GetComponent<BoxCollider2D>());
		}
	}
}
