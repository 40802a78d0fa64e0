/// <summary>
/// The kinds of image the game uploads.
/// </summary>
public enum ContentTypes
{
	Unknown,
	Jpg,
	Png,
	Gif,
}
