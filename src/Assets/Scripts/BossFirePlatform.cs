/*
 * Fire platform that hurts any non-invincible Character touching it while lit, showing a fire or a
 * target effect. Both property setters refresh the particle emission, and Start passes the
 * serialized value through the setter so the effects match from the first frame.
 */
using UnityEngine;

public class BossFirePlatform : MonoBehaviour {

    [SerializeField]
    private bool m_IsOnFire;
    private bool m_IsTargeted;
    public float m_TimeToExtinguish;

    public GameObject m_effectFire;
    public GameObject m_effectTarget;

    public bool IsOnFire
    {
        get { return m_IsOnFire; }
        set{
            m_IsOnFire = value;
            updateVisualState ();
        }
    }

    public bool IsTargeted
    {
        get { return m_IsTargeted; }
        set{
            m_IsTargeted = value;
            updateVisualState ();
        }
    }

    private float DAMAGE_CAUSED = 25;

    public int DifficultyRequiredToLight = 1;

    void Start()
    {
        IsOnFire = m_IsOnFire;
    }


    private void updateVisualState(){
        // Fire takes precedence over targeting; emission is either 100 or 0.
        if (m_IsOnFire) {
            m_effectFire.GetComponent<ParticleSystem> ().emissionRate = 100;
            m_effectTarget.GetComponent<ParticleSystem> ().emissionRate = 0;
        } else if(m_IsTargeted){
            m_effectFire.GetComponent<ParticleSystem> ().emissionRate = 0;
            m_effectTarget.GetComponent<ParticleSystem> ().emissionRate = 100;
        }else{
            m_effectFire.GetComponent<ParticleSystem> ().emissionRate = 0;
            m_effectTarget.GetComponent<ParticleSystem> ().emissionRate = 0;
        }
    }


    /// <summary>
    /// Deals 25 on first contact.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D _coll){
        if (IsOnFire && _coll.gameObject.GetComponent<Character>() && !_coll.gameObject.GetComponent<Character>().mInvincible) {
            _coll.gameObject.GetComponent<Character>().TakeDamage(DAMAGE_CAUSED, gameObject.GetComponent<BoxCollider2D>());
        }
    }

    /// <summary>
    /// Also deals 25 on every physics step while contact persists.
    /// </summary>
    private void OnCollisionStay2D(Collision2D _coll){
        if (IsOnFire && _coll.gameObject.GetComponent<Character>() && !_coll.gameObject.GetComponent<Character>().mInvincible) {
            _coll.gameObject.GetComponent<Character>().TakeDamage(DAMAGE_CAUSED, gameObject.GetComponent<BoxCollider2D>());
        }
    }
}
