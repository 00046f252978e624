/*
 * Links a switch to a LockedDoor. Pressing it plays the flip animation and turns off both the
 * door's box collider and the switch's own. It then either slides mTarget 9 units right over half
 * a second or plays the door's Open trigger. CloseDoor reverses these steps. The private helpers
 * toggle cameras, the door animation and the pause state.
 */
using UnityEngine;

public class Switch : MonoBehaviour {

    public LockedDoor mLockedDoor;
    public bool mPressed;
    public GameObject mTarget;
    private Animator mAnim;
    public Camera mTargetCamera;

    void Awake(){
        mAnim = GetComponent<Animator>();
    }

    public void OpenDoor(){
        mPressed = true;
        // OpenDoor may run before Awake has cached the Animator, so it is fetched here if still
        // missing.
        if (!mAnim){
            mAnim = GetComponent<Animator>();
        }
        mAnim.SetTrigger("Flip");
        mLockedDoor.GetComponent<BoxCollider2D>().enabled = false;
        if (mTarget){//try to find the platform to move it out of the tunnel
            // "ignoretimescale" keeps the slide running even when the time scale is zero.
            iTween.MoveTo(mTarget, iTween.Hash("position", mTarget.transform.position + new Vector3(9f, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
        }else{
            turnDoorOff();
        }
        // Turning off its own collider stops the switch being pressed again until CloseDoor.
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void CloseDoor(){
        mPressed = false;
        // Relies on mAnim having been set by Awake or by an earlier OpenDoor.
        mAnim.SetTrigger("Reset");
        mLockedDoor.GetComponent<BoxCollider2D>().enabled = true;
        mLockedDoor.GetComponent<Animator>().SetTrigger("Close");
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void MovePlatform(){
        mPressed = true;
        mAnim.SetTrigger("Flip");
        moveTarget();
        GetComponent<BoxCollider2D>().enabled = false;
    }

    void turnCameraOn(){
        if (mLockedDoor && mLockedDoor.camera){
            mLockedDoor.camera.gameObject.SetActive(true);
        }
        if (mTargetCamera){
            mTargetCamera.gameObject.SetActive(true);
        }
    }

    void moveTarget(){
        iTween.MoveTo(mTarget, iTween.Hash("position", mTarget.transform.position + new Vector3(9f, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
    }

    void turnDoorOff(){
        if (mLockedDoor){
            mLockedDoor.GetComponent<Animator>().SetTrigger("Open");
        }
    }

    void turnDoorOn(){
        mLockedDoor.GetComponent<Animator>().SetTrigger("Close");
    }

    void turnCameraOff(){
        if (mLockedDoor && mLockedDoor.camera){
            mLockedDoor.camera.gameObject.SetActive(false);
        }
        if (mTargetCamera){
            mTargetCamera.gameObject.SetActive(false);
        }
        // After the cameras go off, the game is unpaused and the door is marked as opened.
        GameManager.instance.mPauseGame(false);
        if (mLockedDoor){
            mLockedDoor.mOpened = true;
        }
    }

}
