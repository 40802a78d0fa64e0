/// <summary>
/// A service registered with GameServices (GameServices.Register&lt;IAudioService&gt;(...)).
/// </summary>
public interface IGameService
{
}
