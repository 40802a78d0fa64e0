using UnityEngine;

/// <summary>
/// A UI label whose text is a string of the localisation tables with its parameters put in ({0}, {1}, ...);
/// the label looks the string up again whenever the locale changes.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UITextLocalizerParameterized : MonoBehaviour, ILocalizable
{
	[SerializeField]
	private string _stringKey;

	private object[] _parameters = new object[0];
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

	public string Text
	{
		get { return Label.text; }
	}

	public void SetStringKeyAndParameters(string key, object[] parameters)
	{
		_stringKey = key;
		_parameters = parameters ?? new object[0];
		OnLocaleChanged();
	}

	public void OnLocaleChanged()
	{
		if (string.IsNullOrEmpty(_stringKey))
		{
			return;
		}
		Label.text = string.Format(LocalizationService.Localize(_stringKey), _parameters);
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
