/*
 * Opens a Twitter share for a fixed test message, in English, whenever the T key is pressed.
 */
using UnityEngine;

public class TestSocial : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        if (Input.GetKeyDown(KeyCode.T))
            TwitterService.Share("Testing is sharing. ", "en");
	}
}
