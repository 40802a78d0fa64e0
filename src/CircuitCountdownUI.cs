/*
 * The big text of the circuit race's start countdown ("5", "4", ... then the localised "go").
 */
using UnityEngine;

public class CircuitCountdownUI : MonoBehaviour
{
	[SerializeField]
	private UITextUnlocalized _text;

	public string DisplayText
	{
		get { return _text.Text; }
		set { _text.Text = value; }
	}
}
