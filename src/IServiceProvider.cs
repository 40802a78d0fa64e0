/// <summary>
/// A container of services that ServiceProviders updates once a frame. Global, not
/// System.IServiceProvider.
/// </summary>
public interface IServiceProvider
{
	void Update();
}
