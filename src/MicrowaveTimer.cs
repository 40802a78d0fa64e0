/*
 * Writes the current UTC time as 24-hour hours and minutes, such as "13:05", to a text component
 * on the same object each frame.
 */
using UnityEngine;

public class MicrowaveTimer : MonoBehaviour
{
	private UITextUnlocalized timerLabel;

	// Use this for initialization
	protected void Start ()
	{
		timerLabel = GetComponent<UITextUnlocalized> ();
	}

	// Update is called once per frame
	protected void Update ()
	{
		timerLabel.Text = System.DateTime.UtcNow.ToString("HH:mm");
	}
}
