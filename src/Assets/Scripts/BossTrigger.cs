/*
 * Links a trigger to a Boss, taken from its parent or else the first Boss found in the scene, and
 * lists its direct children for Character to use when the player enters.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossTrigger : MonoBehaviour 
{
    public Boss mBoss;
    public List<GameObject> mChildren;

	// Use this for initialization
	void Start () 
	{
        mBoss = transform.parent.GetComponent<Boss>();
        if(mBoss == null)
            mBoss = (Boss) FindObjectOfType(typeof(Boss));

        foreach(Transform _child in transform)
        {
            mChildren.Add(_child.gameObject);
        }
	}

    public void ForceFindChildren()
    {
        mBoss = transform.parent.GetComponent<Boss>();
        if(mBoss == null)
            mBoss = (Boss) FindObjectOfType(typeof(Boss));
        
        foreach(Transform _child in transform)
        {
            // Appends without clearing, so running this after Start lists each child twice.
            mChildren.Add(_child.gameObject);
        }
    }
}
