using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// The game's text service: the current locale, a test mode for checking translated text, and the
/// strings by key, read from the string table shipped with the game (Localization.tsv: a line per key,
/// a column per locale). A key without text in the current locale shows its English text, a key not in
/// the table shows itself. Components that show text register to hear of every change of locale.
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

	public const Locale DefaultLocale = Locale.en;
	public const string EmptyStringKey = "EMPTY_STRING";
	private const string TableResource = "Localization.tsv";

	private static Dictionary<string, string[]> s_table;

	private readonly List<ILocalizable> _localizables = new List<ILocalizable>();
	private Locale _currentLocale = DefaultLocale;
	private LocalizationTestMode _testMode;

	public Locale CurrentLocale
	{
		get { return _currentLocale; }
		set
		{
			_currentLocale = value;
			NotifyLocaleChanged();
		}
	}

	public LocalizationTestMode TestMode
	{
		get { return _testMode; }
		set
		{
			_testMode = value;
			NotifyLocaleChanged();
		}
	}

	public void Register(ILocalizable localizable)
	{
		if (!_localizables.Contains(localizable))
		{
			_localizables.Add(localizable);
		}
		localizable.OnLocaleChanged();
	}

	public void Unregister(ILocalizable localizable)
	{
		_localizables.Remove(localizable);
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
		if (_testMode == LocalizationTestMode.ShowKeys)
		{
			return key;
		}
		return Lookup(key, _currentLocale);
	}

	/// <summary>
	/// The text of the key from the registered service, or in the default locale when there is none.
	/// </summary>
	public static string Localize(string key)
	{
		LocalizationService service;
		return GameServices.Find(out service) ? service.GetString(key) : Lookup(key, DefaultLocale);
	}

	private static string Lookup(string key, Locale locale)
	{
		if (key == null)
		{
			return string.Empty;
		}
		if (key == EmptyStringKey)
		{
			return string.Empty;
		}

		string[] texts;
		if (!Table.TryGetValue(key, out texts))
		{
			return key;
		}
		var text = texts[(int)locale];
		return string.IsNullOrEmpty(text) ? texts[(int)DefaultLocale] : text;
	}

	private static Dictionary<string, string[]> Table
	{
		get
		{
			if (s_table == null)
			{
				s_table = LoadTable();
			}
			return s_table;
		}
	}

	/// <summary>
	/// Reads the string table: the first line names the locales of the columns after the key.
	/// </summary>
	private static Dictionary<string, string[]> LoadTable()
	{
		var table = new Dictionary<string, string[]>();
		var stream = typeof(LocalizationService).GetTypeInfo().Assembly.GetManifestResourceStream(TableResource);
		if (stream == null)
		{
			return table;
		}

		using (var reader = new StreamReader(stream, Encoding.UTF8))
		{
			var header = reader.ReadLine().Split('\t');
			var columns = new int[header.Length];
			for (int i = 1; i < header.Length; i++)
			{
				columns[i] = (int)Enum.Parse(typeof(Locale), header[i]);
			}

			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Length == 0)
				{
					continue;
				}
				var cells = line.Split('\t');
				var texts = new string[Enum.GetValues(typeof(Locale)).Length];
				for (int i = 1; i < cells.Length && i < columns.Length; i++)
				{
					texts[columns[i]] = cells[i];
				}
				table[cells[0]] = texts;
			}
		}
		return table;
	}

	private void NotifyLocaleChanged()
	{
		foreach (ILocalizable localizable in _localizables.ToArray())
		{
			var component = localizable as UnityEngine.Object;
			if (!ReferenceEquals(component, null) && component == null)
			{
				_localizables.Remove(localizable);
				continue;
			}
			localizable.OnLocaleChanged();
		}
	}
}
