/// <summary>
/// The locales by their languages' English names, as the start's check for the intro quote names them; each is
/// the LocalizationService locale of that language.
/// </summary>
public static class Locale
{
	public const LocalizationService.Locale English = LocalizationService.Locale.en;
}
