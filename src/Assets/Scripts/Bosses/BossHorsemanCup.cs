/*
 * Holds two small scene components: one that points a boss's cup at a fire platform, and a
 * navigation marker tagged as a charge or patrol target. The marker draws a red or cyan X in the
 * editor when selected and can report whether the character is below it.
 */
using UnityEngine;

// Script for the Boss's Cup
public class BossHorsemanCup : MonoBehaviour 
{
    public BossFirePlatform m_targetPlatform;
}

public class BossNavTarget : MonoBehaviour
{
    public enum TargetType { ChargeTarget, PatrolTarget};            //This is here to flag the various targets we have.

    public TargetType m_TypeOfTarget;

    void OnDrawGizmosSelected()
    {
        if(m_TypeOfTarget == TargetType.ChargeTarget)
        {
			Gizmos.color = Color.red;
        }
        else if(m_TypeOfTarget == TargetType.PatrolTarget)
        {
            Gizmos.color = Color.cyan;
        }

        Vector3 _start = this.transform.position - new Vector3(1, 1, 0);
        Vector3 _end = this.transform.position + new Vector3(1, 1, 0);

        Gizmos.DrawLine(_start, _end);

        _start = this.transform.position - new Vector3(1, -1, 0);
        _end = this.transform.position + new Vector3(1, -1, 0);

        Gizmos.DrawLine(_start, _end);
    }

    public bool IsPlayerOnGround()
    {
        if(GameManager.instance.player)
        {
            // True when the character stands lower than this marker; false whenever no player is
            // set.
            return GameManager.instance.character.transform.position.y < this.transform.position.y;
        }

        return false;
    }
}
