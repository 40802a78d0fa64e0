/*
 * Maps a type to one service instance. Lookup uses the generic type argument given at
 * registration, not the instance's runtime type, so a service stored with Register<IAudioService>
 * is found only by Get<IAudioService>. Every container adds itself to ServiceProviders when it is
 * built, so the global update loop reaches it; its own Update ticks each stored service that
 * implements IUpdatableService.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A class for organising a collection of service 
/// including handling both registering and unregistering of
/// services as well as finding them.
/// </summary>
/// <typeparam name="TService">The type of Service that it is holding.</typeparam>
public class ServiceContainer<TService> : IEnumerable<TService>, IServiceProvider
{
    private readonly Dictionary<Type, TService> m_services = new Dictionary<Type, TService>();

    public ServiceContainer()
    {
        ServiceProviders.Add(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Register the service with the container.
    /// </summary>
    /// <typeparam name="T">The type of the service to registry</typeparam>
    /// <param name="provider">The instance of the service to register</param>
    public void Register<T>(T provider) where T : TService
    {
        // The key is the compile-time T, inferred from the argument's static type when no type
        // argument is written. Registering under the same T again replaces the earlier instance.
        Type type = typeof (T);
        if (m_services.ContainsKey(type))
        {
            m_services[type] = provider;
        }
        else
        {
            m_services.Add(type, provider);
        }
    }

    /// <summary>
    /// Remove a Service from the container.
    /// </summary>
    /// <typeparam name="T">The type of the Service to remove.</typeparam>
    /// <returns>True if it did manage to remove the Service, False if it failed.</returns>
    public bool RemoveService<T>()
    {
        // Returns false when nothing was registered under T.
        return m_services.Remove(typeof (T));
    }

    /// <summary>
    /// Finds the service and returns it or returns null if it
    /// cannot find the service in the container.
    /// </summary>
    /// <typeparam name="T">The type of the service you wish to obtain.</typeparam>
    /// <returns>The instance or null of the Service found.</returns>
    public T Get<T>() where T : TService
    {
        T service;
        Find(out service);
        return service;
    }

    /// <summary>
    /// Finds the service and places it in the out parameter
    /// returning false if it cannot find the service in the container.
    /// The out value is only valid if this function returns true.
    /// </summary>
    /// <typeparam name="T">The type of the service you wish to obtain.</typeparam>
    /// <param name="out_service">The returned service instance, only valid is the method returns True.</param>
    /// <returns>True if the instance was successfully found, False if not.</returns>
    public bool Find<T>( out T out_service ) where T : TService
    {
        TService service;
        if(m_services.TryGetValue(typeof(T), out service))
        {
            // The cast cannot fail, because Register stores only values of type T under typeof(T).
            out_service = (T)service;
            return true;
        }

        out_service = default(T);
        return false;
    }

    /// <summary>
    /// An enumerator for going through all of the service objects
    /// that are in the container.
    /// </summary>
    /// <returns>IEnumerator of the TService</returns>
    public IEnumerator<TService> GetEnumerator()
    {
        // Dictionary order is not defined, so services are enumerated in no particular order.
        return m_services.Values.GetEnumerator();
    }

    /// <summary>
    /// Calls update on all services that have been registered with the container
    /// that implement IUpdatableService
    /// </summary>
    public void Update()
    {
        // Services must not be registered or removed from inside an UpdateService call, because
        // changing the dictionary while it is being enumerated throws InvalidOperationException.
        foreach (KeyValuePair<Type, TService> kvp in m_services)
        {
            var updateService = kvp.Value as IUpdatableService;
            if (updateService != null)
            {
                updateService.UpdateService();
            }
        }
    }
}
