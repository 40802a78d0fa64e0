using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label that shows its string as given, without a lookup in the localisation tables. The string
/// and the colour go to the Text on the same object.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UITextUnlocalized : MonoBehaviour
{
	private UnityEngine.UI.Text _label;

	private UnityEngine.UI.Text Label
	{
		get
		{
			if (_label == null)
				_label = GetComponent<UnityEngine.UI.Text>();
			return _label;
		}
	}

	public string Text
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	public Color Color
	{
		get { return Label.color; }
		set { Label.color = value; }
	}

	public RectTransform RectTransform
	{
		get { return (RectTransform)transform; }
	}
}
