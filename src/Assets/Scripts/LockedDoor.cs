/*
 * Manages a door opened with a key icon shown in the player's right hand. Update shows that icon
 * (the hand's child named after mHintIcon) when the player is within mDistanceCheck and holds the
 * matching treasure key, and hides it once the player moves away. OpenDoor schedules
 * unfreezePlayer after mFreezeTimer, then either flies the icon to the door for one second before
 * animateDoor or calls animateDoor at once. animateDoor plays effects and sounds, triggers the
 * door animator, reveals mGameObjectToTurnOn and disables the door's collider.
 */
using UnityEngine;

public class LockedDoor : MonoBehaviour {

    public HintCamera camera;
    public bool mKey, mOpened;
    public Sprite mHintIcon, mScoobyIcon;
    public float mHintScale;
    public bool mShowIcon;
    public bool mTreasureKey1;
    public bool mTreasureKey2;
    public GameObject mGameObjectToTurnOn;
    public bool mTweenGameObject;
    public GameObject mParticleEffect;
    public Vector3 mPositionOffsetForObject;
    public Vector3 mRotation;
    public Vector3 mScale;
    public float mFreezeTimer;
    public float mDistanceCheck = 10;
    public ParticleSystem ps;
    public bool holdKeyAfterOpening;

    public Transform mChildDoor;
    public bool mBlackKnight;
    void Update()
    {
        // The show branch runs while the door is unopened, or always when holdKeyAfterOpening is
        // set, and only while the player is in range. Key 1 is checked before key 2.
        if ((!mOpened || holdKeyAfterOpening) && Vector3.Distance(transform.position, GameManager.instance.character.transform.position) < mDistanceCheck)
        {
            Transform targ = GameManager.instance.character.mRightHandTrans;
            //do hint
            if (mTreasureKey1 && InventoryManager.instance.mTreasureKey1Collected)
            {
                if (mShowIcon && targ.FindChild(mHintIcon.name))
                {
                    targ.FindChild(mHintIcon.name).gameObject.SetActive(true);
                }
            }
            else if (mTreasureKey2 && InventoryManager.instance.mTreasureKey2Collected)
            {
                if (mShowIcon && targ.FindChild(mHintIcon.name))
                {
                    targ.FindChild(mHintIcon.name).gameObject.SetActive(true);
                }
            }
        }
        else if (((mTreasureKey1 || mTreasureKey2) && mShowIcon && !holdKeyAfterOpening) || Vector3.Distance(transform.position, GameManager.instance.character.transform.position) > mDistanceCheck)
        {
            Transform targ = GameManager.instance.character.mRightHandTrans;

            // When a child door is set, the icon hides only once the player is also beyond
            // mDistanceCheck from that child.
            if (mChildDoor && Vector3.Distance(mChildDoor.position, GameManager.instance.character.transform.position) > mDistanceCheck)
            {
                if (mTreasureKey1 || mTreasureKey2)
                {
                    if (targ.FindChild(mHintIcon.name))
                    {
                        targ.FindChild(mHintIcon.name).gameObject.SetActive(false);
                    }
                }
            }
            else if (!mChildDoor && Vector3.Distance(transform.position, GameManager.instance.character.transform.position) > mDistanceCheck)
            {
                if (mTreasureKey1)
                {
                    if (targ.FindChild(mHintIcon.name))
                    {
                        targ.FindChild(mHintIcon.name).gameObject.SetActive(false);
                    }
                }
                else if (mTreasureKey2)
                {
                    if (targ.FindChild(mHintIcon.name))
                    {
                        targ.FindChild(mHintIcon.name).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void OpenDoor()
    {
        Invoke("unfreezePlayer", mFreezeTimer);

        if (!holdKeyAfterOpening)
        {
            // A child matching the hint icon name must exist in the hand. It is detached from the
            // hand so it stops following the player while it flies to the door.
            GameObject targ = GameManager.instance.character.mRightHandTrans.FindChild(mHintIcon.name).gameObject;
            targ.transform.parent = null;

            // All three tweens last 1 second. When the rotation completes, it calls animateDoor
            // with the icon as its parameter.
            iTween.RotateTo(targ, iTween.Hash("rotation", mRotation, "time", 1, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "animateDoor", "oncompletetarget", gameObject, "oncompleteparams", targ));
            iTween.MoveTo(targ, iTween.Hash("position", transform.position + mPositionOffsetForObject, "time", 1, "easetype", iTween.EaseType.easeInQuad));
            iTween.ScaleTo(targ, iTween.Hash("scale", mScale, "time", 1, "easetype", iTween.EaseType.easeInQuad));
        }
        else
        {
            // No icon is passed here, so _keyIcon is null.
            animateDoor();
        }
    }

    void animateDoor(GameObject _keyIcon = null)
    {
        // With a particle system, the key icon stays visible here and is hidden later in
        // turnOffObj. Without one, the icon is hidden immediately.
        if (ps)
        {
            ps.Play();
            if (transform.FindChild("FX_drip"))
            {
                SoundManager.instance.PlayClip(SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(0.25f, SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(0.5f, SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(0.75f, SoundManager.instance.m_WaterDrip);
                // Nine drip sounds play 0.25 seconds apart over 2 seconds, but only when a child
                // named FX_drip exists.
                SoundManager.instance.PlayClipDelayed(1f, SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(1.25f, SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(1.5f, SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(1.75f, SoundManager.instance.m_WaterDrip);
                SoundManager.instance.PlayClipDelayed(2f, SoundManager.instance.m_WaterDrip);
            }
        }
        else if (_keyIcon)
        {
            _keyIcon.SetActive(false);
        }

        if (GetComponent<Animator>())
        {
            SoundManager.instance.PlayClip(SoundManager.instance.m_DoorOpen);
            GetComponent<Animator>().SetTrigger("Open");
        }

        if (mGameObjectToTurnOn)
        {
            mGameObjectToTurnOn.SetActive(true);
            // The object grows to scale 3 after a 2-second delay, and turnOffObj runs when the
            // tween starts.
            if (mTweenGameObject)
                iTween.ScaleTo(mGameObjectToTurnOn, iTween.Hash("scale", new Vector3(3, 3, 3), "time", 1f, "delay", 2, "easetype", iTween.EaseType.easeOutElastic, "onstart", "turnOffObj", "onstarttarget", gameObject, "onstartparams", _keyIcon));
        }

        //stop the door from being colided with since it is now open
        if (GetComponent<BoxCollider2D>())
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// This needs a non-null key icon, ps, mParticleEffect and a PolygonCollider2D on
    /// mGameObjectToTurnOn. Until it runs, that object's polygon collider stays as it was.
    /// </summary>
    void turnOffObj(GameObject _keyIcon)
    {
        _keyIcon.SetActive(false);

        ps.Stop();
        if (transform.FindChild("FX_drip"))
        {
            SoundManager.instance.PlayClip(SoundManager.instance.m_Trampoline);
        }

        mGameObjectToTurnOn.GetComponent<PolygonCollider2D>().enabled = true;
        Instantiate(mParticleEffect, mGameObjectToTurnOn.transform.position, transform.rotation);
    }

    void unfreezePlayer()
    {
        // Runs mFreezeTimer seconds after OpenDoor. It gives input back and lets physics move the
        // character again.
        Platformer2DUserControl.playerHasControl = true;
        GameManager.instance.character.rb.isKinematic = false;
    }
}
