/*
 * Holds every service container constructed so far, with no removal, and updates each in the order
 * it was added.
 */
using System.Collections.Generic;

public static class ServiceProviders
{
    private static readonly List<IServiceProvider> serviceProviders = new List<IServiceProvider>();

    public static void Add( IServiceProvider provider)
    {
        serviceProviders.Add(provider);
    }

    public static void Update()
    {
        foreach (IServiceProvider provider in serviceProviders)
        {
            provider.Update();
        }
    }
}
