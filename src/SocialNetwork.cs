/// <summary>
/// Where a snapshot or gif is shared.
/// </summary>
public enum SocialNetwork
{
	Twitter,
	Facebook,
}
