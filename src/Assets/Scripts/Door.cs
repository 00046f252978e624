/*
 * Lets the character use a door by standing in its trigger. Entering shows Scooby's hint, a
 * joystick sprite on mobile or an up-arrow otherwise, and leaving hides it. While inside, pushing
 * up calls openDoor with this door unless one is already opening.
 */
using UnityEngine;

public class Door : MonoBehaviour { 

    public Transform mOtherDoorTransform;
    public Sprite mUpArrow;
    public Sprite mUpJoystick;
	
    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject == GameManager.instance.character.gameObject)
        {
            if (GameShell.instance.mIsMobile)
            {
                GameManager.instance.mScooby.GetComponent<Scooby>().showHint(mUpJoystick, true, 0.5f);
            }
            else
            {
                GameManager.instance.mScooby.GetComponent<Scooby>().showHint(mUpArrow, true, 0.5f);
            }
        }
    }
    // on mobile the cross platform Vertical axis is used and the player must be grounded
    
    void OnTriggerStay2D(Collider2D _other)
    {
        if (_other.gameObject == GameManager.instance.character.gameObject)
        {
            
            if (GameShell.instance.mIsMobile)
            {
                // On mobile the stick must be pushed at least 0.75 up and the character must be
                // grounded.
                if (UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") >= 0.75f && !GameManager.instance.character.mOpeningDoor && GameManager.instance.character.grounded)
                {
                    GameManager.instance.character.openDoor(this);
                }
            }
            else
            {
                // The keyboard needs only 0.1 and skips the ground check; mOpeningDoor stops
                // repeat calls on later physics steps while inside.
                if(Input.GetAxis("Vertical") >= 0.1 && !GameManager.instance.character.mOpeningDoor)
                {
                    GameManager.instance.character.openDoor(this);
                }
            }
        }
    }
    
    void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.gameObject == GameManager.instance.character.gameObject){
            GameManager.instance.mScooby.GetComponent<Scooby>().HideHint();
        }
    }
}
