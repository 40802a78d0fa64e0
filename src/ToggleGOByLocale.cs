using System;
using UnityEngine;

/// <summary>
/// Shows its objects only while the current locale is one of its locales (text that only works in some
/// languages, such as a pun), and checks again on every change of locale.
/// </summary>
public class ToggleGOByLocale : MonoBehaviour, ILocalizable
{
	[SerializeField]
	private LocalizationService.Locale[] _locales = new LocalizationService.Locale[0];

	[SerializeField]
	private GameObject[] _targets = new GameObject[0];

	public static ToggleGOByLocale Create(GameObject host, LocalizationService.Locale[] locales, GameObject[] targets)
	{
		var toggle = host.AddComponent<ToggleGOByLocale>();
		toggle._locales = locales;
		toggle._targets = targets;
		toggle.OnLocaleChanged();
		return toggle;
	}

	public void OnLocaleChanged()
	{
		LocalizationService service;
		var locale = GameServices.Find(out service) ? service.CurrentLocale : LocalizationService.DefaultLocale;
		var show = Array.IndexOf(_locales, locale) >= 0;
		foreach (var target in _targets)
		{
			if (target != null)
			{
				target.SetActive(show);
			}
		}
	}

	protected void OnEnable()
	{
		GameServices.Try<LocalizationService>(s => s.Register(this));
	}

	protected void OnDestroy()
	{
		GameServices.Try<LocalizationService>(s => s.Unregister(this));
	}
}
