using System;
using System.Collections.Generic;

/// <summary>
/// The game's text service: the current locale, a test mode for checking translated text, and the
/// strings by key. The first commit holds no string tables, so a key stands for its own text.
/// Components that show text register to hear of every change of locale.
/// </summary>
public class LocalizationService : IGameService
{
	public enum Locale
	{
		en,
		fr,
		it,
		de,
		es,
		ru,
		pt,
		tr,
		ja,
		pl
	}

	public enum LocalizationTestMode
	{
		Off,
		ShowKeys
	}

	private readonly List<ILocalizable> _localizables = new List<ILocalizable>();
	private Locale _currentLocale = Locale.en;

	public Locale CurrentLocale
	{
		get { return _currentLocale; }
		set
		{
			_currentLocale = value;
			NotifyLocaleChanged();
		}
	}

	public LocalizationTestMode TestMode { get; set; }

	public void Register(ILocalizable localizable)
	{
		if (!_localizables.Contains(localizable))
		{
			_localizables.Add(localizable);
		}
		localizable.OnLocaleChanged();
	}

	/// <summary>
	/// Moves to the next locale, after the last back to the first.
	/// </summary>
	public void IncrementLocale()
	{
		int count = Enum.GetValues(typeof(Locale)).Length;
		CurrentLocale = (Locale)(((int)CurrentLocale + 1) % count);
	}

	public string GetString(string key)
	{
		return key;
	}

	private void NotifyLocaleChanged()
	{
		foreach (ILocalizable localizable in _localizables.ToArray())
		{
			localizable.OnLocaleChanged();
		}
	}
}
