/*
 * Writes the frame rate from the scene's DynamicQualityController onto this object's text,
 * coloured by how low it is.
 */
using UnityEngine;

public class FPSCounterText : MonoBehaviour 
{
    DynamicQualityController dqc;
    UITextUnlocalized counter;

	// Use this for initialization
	protected void Start () 
    {
        dqc = FindObjectOfType<DynamicQualityController>();
        counter = GetComponent<UITextUnlocalized>();
	}
	
	// Update is called once per frame
	protected void Update ()
    {
        // Without a controller in the scene the text is never updated.
        if (dqc)
        {
            counter.Text = dqc.CurrentFrameRate + " fps";

            // Example: 28 fps is yellow, 25 or lower is red, and 30 or above is white.
            if (dqc.CurrentFrameRate < 30 && dqc.CurrentFrameRate > 25)
            {
                counter.Color = Color.yellow;
            }
            else if (dqc.CurrentFrameRate <= 25)
            {
                counter.Color = Color.red;
            }
            else
            {
                counter.Color = Color.white;
            }
        }
	}
}
