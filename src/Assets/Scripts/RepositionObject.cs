/*
 * Once the parent Character's mHasEnteredLevel4 is set, keeps this object 1000 local units toward
 * the side its parent's x scale faces. Until then, it pins the object at a fixed world point.
 */
using UnityEngine;

public class RepositionObject : MonoBehaviour
{

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (transform.parent.GetComponent<Character> ().mHasEnteredLevel4) {
			if (transform.parent.localScale.x > 0) {

				transform.localPosition = new Vector3 (1000, 0, 0);
			} else {
				transform.localPosition = new Vector3 (-1000, 0, 0);
			}
		} else {
			transform.position = new Vector3 (1310, 297, 0);
		}
	}
}
