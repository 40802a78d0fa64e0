/*
 * A 3D text label (on a text mesh in the world, e.g. a score that drops from a smashed prop) that
 * shows its string as given, without a lookup in the localisation tables. Enabled shows or hides it.
 */
using UnityEngine;

public class TextMeshUnlocalized : MonoBehaviour
{
	[SerializeField]
	private string _text = string.Empty;

	[SerializeField]
	private Color _color = Color.white;

	public string Text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color Color
	{
		get { return _color; }
		set { _color = value; }
	}

	public bool Enabled
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
}
