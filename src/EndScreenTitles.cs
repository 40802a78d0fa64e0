/// <summary>
/// The title an end-of-level screen shows: none, the win title (toast) or the lose title.
/// </summary>
public enum EndScreenTitles
{
	None,
	Toast,
	NotToast,
}
