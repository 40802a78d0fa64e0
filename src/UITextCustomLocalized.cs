/*
 * A UI label whose text comes from a function, so it can combine localised strings with values
 * (a time, a percentage). The function runs again whenever the locale changes. The static
 * helpers build the usual functions: a parametrised string, a percentage, a plain string key.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UITextCustomLocalized : MonoBehaviour, ILocalizable
{
	private Func<string> _function;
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

	public string DisplayedText
	{
		get { return Label.text ?? string.Empty; }
	}

	public Color Color
	{
		get { return Label.color; }
		set { Label.color = value; }
	}

	public void SetFunction(Func<string> function)
	{
		_function = function;
		OnLocaleChanged();
	}

	public void OnLocaleChanged()
	{
		Label.text = _function == null ? string.Empty : _function();
	}

	protected virtual void Start()
	{
		if (!_registered)
		{
			_registered = GameServices.Try<LocalizationService>(service => service.Register(this));
		}
	}

	protected static string Localize(string key)
	{
		return LocalizationService.Localize(key);
	}

	/// <summary>The localised string of key with {0} replaced by the parameter.</summary>
	public static Func<string> CreateParametrizedFunction(string key, object parameter)
	{
		return () => string.Format(Localize(key), parameter);
	}

	public static Func<string> CreatePercentageFunction(int percentage)
	{
		return () => percentage + "%";
	}

	public static Func<string> CreatePercentageFunction(float percentage)
	{
		return () => Mathf.RoundToInt(percentage) + "%";
	}

	public static Func<string> CreateStringKeyFunction(string key)
	{
		return () => Localize(key);
	}
}
