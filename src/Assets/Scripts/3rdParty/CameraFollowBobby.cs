/*
 * Holds the camera at its starting position, except on each axis flagged to follow, where it
 * copies the followed object's coordinate after all Update calls have run in the frame.
 */
using UnityEngine;

public class CameraFollowBobby : MonoBehaviour
{
    public GameObject objectToFollow;

    public bool followX;
    public bool followY;
    public bool followZ;

    private Vector3 initialPosition;

   
	void Awake ()
    {
        initialPosition = transform.position;
	}

    void LateUpdate ()
    {
        Vector3 _CameraNewPos = initialPosition;

        if(followX)
        {
            _CameraNewPos.x = objectToFollow.transform.position.x;
        }

        if(followY)
        {
            _CameraNewPos.y = objectToFollow.transform.position.y;
        }

        if(followZ)
        {
            _CameraNewPos.z = objectToFollow.transform.position.z;
        }


        this.transform.position = _CameraNewPos;
    }
}
