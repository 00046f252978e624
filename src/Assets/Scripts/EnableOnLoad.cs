using UnityEngine;

public class EnableOnLoad : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    {
        // Start runs once, on the first frame this component is enabled.
        gameObject.SetActive( true );
	}
}
