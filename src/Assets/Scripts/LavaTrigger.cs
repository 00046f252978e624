/*
 * Runs a rising-lava sequence when the game's character enters this trigger. Entry disables the
 * trigger, halts the character and removes player control, hides the hint, starts boss music, and
 * shakes the camera for two seconds before givePlayerControl restores control. Meanwhile the lava
 * waits 4 seconds, then rises 200 units over 90 seconds. Reset stops that tween, returns the lava
 * to the position recorded in Start and re-enables the trigger so the sequence can run again.
 */
using UnityEngine;

public class LavaTrigger : MonoBehaviour {

    public GameObject mLava;

    private Vector3 mInitPos;
    void Start () {

        mInitPos = mLava.transform.position;
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
        // Colliders other than the GameManager's character are ignored.
        if (_other.gameObject == GameManager.instance.character.gameObject)
        {
            //Disable box collider
            this.GetComponent<BoxCollider2D>().enabled = false;
            // Sets the camera's z offset to -17 for the sequence.
            Camera2DFollow.instance.offsetZ = -17.0f;
            //Lock player controls
            Platformer2DUserControl.playerHasControl = false;
            //Stop character motion
            GameManager.instance.character.rb.velocity = Vector2.zero;
            GameManager.instance.character.animator.SetFloat("Speed", 0.0f);
            //Hide Scooby
            GameManager.instance.mScooby.GetComponent<Scooby>().HideHint();
            SoundManager.instance.PlayBossMusic();
            
            //Shake the camera
            iTween.ShakePosition(Camera2DFollow.instance.gameObject, 
                                        iTween.Hash("amount",new Vector3(0.1f, 0.1f, 0),
                                                    "time",2f,
                                                    "easetype",iTween.EaseType.easeInQuad,
                                                    "oncomplete","givePlayerControl",
                                                    "oncompletetarget", gameObject));
            //Animate the lava
            iTween.MoveTo(mLava.gameObject, iTween.Hash("position", mLava.transform.position + new Vector3(0, 200.0f, 0),
                                                        "time" , 90,
                                                        "easetype", iTween.EaseType.linear,
                                                        "delay", 4));
            
        }
    }
    public void Reset()
    {
        // Stops the lava's tween only when one is running on it.
        if (iTween.Count(mLava) > 0)
        {
            iTween.Stop(mLava);
        }
        mLava.transform.position = mInitPos;
        this.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Invoked by name as the shake's oncomplete callback on this object, so renaming it breaks the
    /// callback.
    /// </summary>
    private void givePlayerControl()
    {
        Platformer2DUserControl.playerHasControl = true;
    }
}
