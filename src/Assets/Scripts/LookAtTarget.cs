/*
 * Turns the object each frame so its local z angle tracks a point 1 unit above the player, and
 * draws a debug line to that point.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	void Start () 
    {
	
	}

	void Update () 
    {
        float hyp = Vector2.Distance(transform.position, GameManager.instance.character.transform.position + new Vector3(0, 1, 0));
        float x = transform.position.x - GameManager.instance.character.transform.position.x;
        float y = transform.position.y - GameManager.instance.character.transform.position.y - 1;
        float ang = 0;

        // The formula is chosen by comparing offsets. For example, with the object 5 units to the
        // right (x = 5, y = 0, hyp = 5), y > x is false, acos(0) gives 90 degrees, and 270 - 90 =
        // 180.
        if( y > x)
        {
            ang = Mathf.Asin(x/hyp) * Mathf.Rad2Deg;
            ang = -ang + 270;
        }
        else
        {
            ang = Mathf.Acos(y/hyp) * Mathf.Rad2Deg;
            ang = -ang + 270;
        }

        transform.localEulerAngles = new Vector3(0,0,ang);

        Debug.DrawLine(transform.position, GameManager.instance.character.transform.position + new Vector3(0, 1, 0));
	}
}
