/*
 * A UI label whose text is a string of the localisation tables: SetStringKey picks the key, and the
 * label looks it up again whenever the locale changes. The key may also be set in the inspector.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UITextLocalizer : MonoBehaviour, ILocalizable
{
	[SerializeField]
	private string _stringKey;

	private UnityEngine.UI.Text _label;
	private bool _registered;

	private UnityEngine.UI.Text Label
	{
		get
		{
			if (_label == null)
				_label = GetComponent<UnityEngine.UI.Text>();
			return _label;
		}
	}

	public string StringKey
	{
		get { return _stringKey; }
	}

	public string Text
	{
		get { return Label.text; }
	}

	public void SetStringKey(string key)
	{
		_stringKey = key;
		OnLocaleChanged();
	}

	public void OnLocaleChanged()
	{
		if (string.IsNullOrEmpty(_stringKey))
		{
			return;
		}

		Label.text = LocalizationService.Localize(_stringKey);
	}

	protected void Start()
	{
		if (!_registered)
		{
			_registered = GameServices.Try<LocalizationService>(service => service.Register(this));
		}
		OnLocaleChanged();
	}
}
