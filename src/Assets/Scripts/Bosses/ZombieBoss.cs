/*
 * A boss that takes damage only when a collider named "Weapon" enters its trigger in phase five,
 * losing 35 health per hit. Each hit puts it to sleep; it then either resumes after a second at
 * higher difficulty or, at zero health, saves and ends the level.
 */
using UnityEngine;

public class ZombieBoss : Boss
{
    public Animator mAnimTree;

    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.name == "Weapon" && mCurrentPhase == Phases.five)
        {
            TakeDamage(35);
        }
    }

    /// <summary>
    /// The new modifier hides Boss.TakeDamage, so a call made through a Boss reference runs the
    /// base method, not this one.
    /// </summary>
    public new void TakeDamage(float _damage)
    {
        mCurrentPhase = Phases.sleep;
        mHealth -= _damage;
        anim.SetFloat("Health", mHealth);
        anim.SetTrigger("Hurt");
        if (mHealth > 0)
        {
            Invoke("setPhase", 1);
            mDifficulty++;
        }
        else
        {
            mWeaponCollider.enabled = true;
            mWeaponCollider.isTrigger = false;
            Invoke("callEndLevelWipe", 1.5f);
            CheckPointManager.instance.SaveData(null);
            GameManager.instance.mEndGameScreen();
            mParticleSystem.gameObject.SetActive(false);
        }
    }
}
