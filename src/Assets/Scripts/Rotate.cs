using UnityEngine;

public class Rotate : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns 40 degrees about local z every frame, so speed depends on frame rate.
		transform.Rotate (new Vector3 (0, 0, 1), 40, Space.Self);
	}
}
