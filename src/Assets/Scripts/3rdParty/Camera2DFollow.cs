/*
 * Moves a camera smoothly toward a target each physics step, adding a configurable offset and a
 * horizontal look-ahead in the direction the target last moved quickly. Awake publishes the
 * component through a static instance, so other scripts can retarget it or change its damping.
 * Start must find a target, either the game manager's character or one set in the inspector,
 * before FixedUpdate runs.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour {
	public static Camera2DFollow instance;
	public Transform target;
	public Vector3 offset;
	public float damping = 1;
	public float lookAheadFactor = 3;
	public float lookAheadReturnSpeed = 0.5f;
	public float lookAheadMoveThreshold = 0.1f;
    public bool mBossRoom = false;
    public float mBlackKnight = 0.0f;
    public float offsetZ;
	Vector3 lastTargetPosition;
	Vector3 currentVelocity;
	Vector3 lookAheadPos;


	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if(GameManager.instance.character)
		{
			target = GameManager.instance.character.transform;
		}
		lastTargetPosition = target.position;
		// Keeps the starting depth gap between camera and target for every later step.
		offsetZ = (transform.position - target.position).z;
		transform.parent = null;
	}
	
	void FixedUpdate () {

		// only update lookahead pos if accelerating or changed direction
		float xMoveDelta = (target.position - lastTargetPosition).x;
     
		bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;
     
		if (updateLookAheadTarget) {
			// With lookAheadFactor 3, a rightward step of 0.2 beats the 0.1 threshold and gives
			// (3,0,0); smaller steps let it decay toward zero.
			lookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
		} else {
			lookAheadPos = Vector3.MoveTowards(lookAheadPos, Vector3.zero, Time.fixedDeltaTime * lookAheadReturnSpeed);
		}
     
		Vector3 aheadTargetPos = target.position + lookAheadPos + Vector3.forward * offsetZ;
		aheadTargetPos+= offset;
		Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref currentVelocity, damping);

        transform.position = newPos;

		lastTargetPosition = target.position;
	}

	public void BossTransition(Transform trans)
	{
		target = trans;
		damping = 0.4f;
	}
	
	public void ResetZoom()
	{
		offset.z = 0;
	}
}
