/*
 * Bounces the character when it enters the trigger: clears its velocity, applies an upward force,
 * faces it along mHorizontalForce, moves it to the trampoline offset and passes the horizontal
 * bounce on through mBounceX.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour {

    public float mVerticleForce;
    public float mHorizontalForce;
    public Vector3 mRepositionOffset;
    private Animator anim;

    void Awake(){
        anim = GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D _other){
        if (_other.GetComponent<Character>()){
            SoundManager.instance.PlayClip(SoundManager.instance.m_Trampoline);
            anim.SetTrigger("Bounce");
            _other.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // The vertical force is mVerticleForce*1000, so 1.5 gives 1500.
            _other.GetComponent<Rigidbody2D>().AddForce(new Vector3(1f, mVerticleForce * 1000, 1f));
            _other.GetComponent<Animator>().SetTrigger("jump_up");
            // Flips the character when it faces against the sign of mHorizontalForce; a force of 0
            // never flips it.
            if ((!GameManager.instance.character.facingRight && mHorizontalForce > 0) || (GameManager.instance.character.facingRight && mHorizontalForce < 0)){
                GameManager.instance.character.Flip();
            }
            // Sets the last entry of mScooby's mJumps, so that list must hold at least one item.
            GameManager.instance.mScooby.GetComponent<Scooby>().mJumps[GameManager.instance.mScooby.GetComponent<Scooby>().mJumps.Count - 1] = true;
            // Places the character at mRepositionOffset, 1 unit nearer the camera on z.
            _other.transform.position = transform.position + mRepositionOffset - new Vector3(0, 0, 1);
            // An mHorizontalForce of 0.8 becomes a bounce of 8.
            pushPlayer(mHorizontalForce*10);
        }
    }

    void pushPlayer(float _value){
        GameManager.instance.character.mBounceX = _value;
    }


}
