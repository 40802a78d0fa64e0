/*
 * A UI label whose text is a string of the localisation tables: SetStringKey picks the key, and the
 * label looks it up again whenever the locale changes. The key may also be set in the inspector.
 */
using UnityEngine;

public class UITextLocalizer : UITextCustomLocalized
{
	[SerializeField]
	private string _stringKey;

	public string StringKey
	{
		get { return _stringKey; }
	}

	public string Text
	{
		get { return DisplayedText; }
	}

	public void SetStringKey(string key)
	{
		_stringKey = key;
		if (!string.IsNullOrEmpty(key))
		{
			SetFunction(CreateStringKeyFunction(key));
		}
	}

	protected override void Start()
	{
		base.Start();
		SetStringKey(_stringKey);
	}
}
