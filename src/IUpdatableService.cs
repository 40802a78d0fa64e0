/// <summary>
/// A service that its ServiceContainer updates once a frame (ServiceProviders.Update).
/// </summary>
public interface IUpdatableService
{
	void UpdateService();
}
