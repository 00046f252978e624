/*
 * Turns the BoxCollider2D on 2.05 s after Start and off 0.2 s later, giving one brief window.
 */
using UnityEngine;

public class EnableCollider : MonoBehaviour
{
	void Start()
	{
		Invoke( "turnOnCollider", 2.05f );
		Invoke( "turnOffCollider", 2.25f );
	}

	void Update()
	{
	}

	void turnOnCollider()
	{
		GetComponent<BoxCollider2D>().enabled = true;
	}

	void turnOffCollider()
	{
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
