using UnityEngine;

/// <summary>
/// A UI label whose text is a string of the localisation tables with its parameters put in ({0}, {1}, ...);
/// the label looks the string up again whenever the locale changes.
/// </summary>
public class UITextLocalizerParameterized : UITextCustomLocalized
{
	[SerializeField]
	private string _stringKey;

	private object[] _parameters = new object[0];

	public string Text
	{
		get { return DisplayedText; }
	}

	public void SetStringKeyAndParameters(string key, object[] parameters)
	{
		_stringKey = key;
		_parameters = parameters ?? new object[0];
		if (!string.IsNullOrEmpty(key))
		{
			SetFunction(() => string.Format(Localize(_stringKey), _parameters));
		}
	}

	protected override void Start()
	{
		base.Start();
		SetStringKeyAndParameters(_stringKey, _parameters);
	}
}
