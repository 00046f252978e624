/*
 * Scatters each Rigidbody2D on the object and its children. Each gets a random force from the
 * ranges times mBlastForce, a random torque and mGravityScale. It then disables the box colliders
 * and destroys the object after 8 s.
 */
using UnityEngine;

public class ExplodeBones : MonoBehaviour
{
    public Vector2 mXRange;
    public Vector2 mYRange;
    public float mBlastForce;
    public float mGravityScale;
    public Vector2 mTorqueRange;

    public void BlastObject( bool withDirection = true )
    {
        Rigidbody2D[] children = transform.GetComponentsInChildren<Rigidbody2D>();

        foreach( Rigidbody2D child in children )
        {
            if( withDirection )
            {
                child.AddForce( new Vector3( UnityEngine.Random.Range( mXRange.x, mXRange.y ), UnityEngine.Random.Range( mYRange.x, mYRange.y ), 0 ) * mBlastForce );
            }
            else
            {
                // Without direction, x ranges from -mXRange.x to mXRange.x so pieces fly either
                // way, and mXRange.y is ignored.
                child.AddForce( new Vector3( UnityEngine.Random.Range( mXRange.x * -1, mXRange.x ), UnityEngine.Random.Range( mYRange.x, mYRange.y ), 0 ) * mBlastForce );
            }
            child.gravityScale = mGravityScale;
            child.AddTorque( UnityEngine.Random.Range( mTorqueRange.x, mTorqueRange.y ) );
        }

        Destroy( gameObject, 8.0f );

        BoxCollider2D[] cols = transform.GetComponentsInChildren<BoxCollider2D>();

        foreach( BoxCollider2D col in cols )
        {
            col.enabled = false;
        }
    }
}
