/// <summary>
/// A service of the game: one instance for a logical group of functionality, found through a
/// ServiceContainer.
/// </summary>
public interface IService
{
}
