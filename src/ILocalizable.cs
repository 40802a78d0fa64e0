/// <summary>
/// Something that shows text and refreshes it when the locale changes.
/// </summary>
public interface ILocalizable
{
	void OnLocaleChanged();
}
