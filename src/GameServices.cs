/*
 * A static facade over one process-wide ServiceContainer<IGameService>; every method delegates to
 * it. Services are found by the exact type argument used to register them. For example,
 * Register<IAudioService>(new AudioService()) lets Get<IAudioService>() find it, but Register(new
 * AudioService()) is keyed under AudioService, so Get<IAudioService>() returns null. A missing
 * service gives null from Get, false from Find, Has and Try, and no exception.
 */
using System;

/// <summary>
/// Provides an interface to access services that
/// have been globally registered. For each logical group
/// of functionality (Audio, Graphics, Analytics) there should
/// be an Interface to a service e.g. IAudioService, the Service is then registered
/// with this system allowing the availability of the service in an abstract
/// way for all parts of the application.
/// </summary>
public static class GameServices
{
	/// <summary>
	/// The container is built when GameServices is first touched, and at that moment it adds itself
	/// to ServiceProviders; before then ServiceProviders.Update does not reach it.
	/// </summary>
	private static readonly ServiceContainer<IGameService> m_services = new ServiceContainer<IGameService>();

    /// <summary>
    /// Finds the service and if found passes it to the command parameter so it can be used.
    /// </summary>
    /// <typeparam name="T">The type of the service you wish to find.</typeparam>
    /// <param name="command">A lamda function that will pass the service into a method where it can be utilised.
    /// e.g. AudioService.Try<IAudioService>(p -> p.PlayAudio("MyAudio"));.
    /// </param>
    /// <returns>True if it the service was found and invoked on, False if not.</returns>
    public static bool TryExecute<T>( Action<T> command ) where T : IGameService
    {
        // The command runs only when the service is registered. Any exception the command throws
        // reaches the caller.
        T service;
        if (Find(out service))
        {
            command(service);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Finds the service and if found passes it to the command parameter so it can be used, an alias for TryExecte
    /// </summary>
    /// <typeparam name="T">The type of the service you wish to find.</typeparam>
    /// <param name="command">A lamda function that will pass the service into a method where it can be utilised.
    /// e.g. AudioService.Try<IAudioService>(p -> p.PlayAudio("MyAudio"));.
    /// </param>
    /// <returns>True if it the service was found and invoked on, False if not.</returns>
    public static bool Try<T>(Action<T> command) where T : IGameService
    {
        return TryExecute(command);
    }

    /// <summary>
    /// Checks if a service is currently registered with the system.
    /// </summary>
    /// <typeparam name="T">The interface of the service.</typeparam>
    /// <returns>True if the service is found, False if it isn't</returns>
    public static bool Has<T>() where T : IGameService
    {
        // A service registered as null counts as absent here, even though Find would return true
        // for it.
        return (Get<T>() != null);
    }

    /// <summary>
    /// Finds and returns or returning null if the service is not found.
    /// </summary>
    /// <typeparam name="T">The interface of the service to find.</typeparam>
    /// <returns>The concrete instance of the service or null.</returns>
    public static T Get<T>() where T : IGameService
    {
        // Returns default(T) when nothing is registered under T.
        return m_services.Get<T>();
    }

    /// <summary>
    /// Finds the service and returns the state of the return or modifies the out_service parameter.
    /// If the state of the return is true you can guarentee the result of the out_service parameter is
    /// valid and has been successfully filled with the concrete instance.
    /// </summary>
    /// <typeparam name="T">The interface of the service to find.</typeparam>
    /// <param name="out_service">An instance of the service if the return result if True, Possibly null if false</param>
    /// <returns>A True or False state if the Service was find in the system and out_service was filled with it's instance.</returns>
    public static bool Find<T>( out T out_service ) where T : IGameService
    {
        return m_services.Find( out out_service );
    }

    /// <summary>
    /// Registers a service with the Service Container System, Typically this is only done while
    /// initialising the system at the start of the application.
    /// </summary>
    /// <typeparam name="T">The concrete instance type of the service to register.</typeparam>
    /// <param name="provider">An instance of the concrete service to register in the system.</param>
    public static void Register<T>( T provider ) where T : IGameService
    {
        // Registering a second instance under the same T replaces the first one.
        m_services.Register( provider );
    }

    /// <summary>
    /// Unregisters the service from the system. After calling this an attempt to register the service
    /// using the Get() methods from this class will return null.
    /// </summary>
    /// <typeparam name="T">The concrete service instance type you wish to unregister.</typeparam>
    /// <param name="provider">An instance of the service you wish to unregister.</param>
    public static void UnRegister<T>(T provider)  where T : IGameService
    {
        // Removal goes by the type argument alone: whatever instance is stored under T is removed,
        // whichever one is passed. T must match the type used at registration, or nothing is
        // removed.
        m_services.RemoveService<T>();
    }

    /// <summary>
    /// Invokes the Update() command for all services that have been registered with
    /// the system that implement IUpdatableService
    /// </summary>
    public static void Update()
    {
        m_services.Update();
    }
}
