/*
 * A static registry for remote services, kept in its own container, separate from GameServices.
 * Service<T> returns default when T is absent. Request runs the action only when the service is
 * registered and calls the failure callback otherwise. Any exception thrown by the lookup or the
 * action is logged and also ends in the failure callback.
 */
using System;
using ZenriVik.Server.Auth;
using UnityEngine;

namespace Server
{
    /// <summary>
    /// Provides an interface to access services that
    /// have been globally registered. For each logical group
    /// of functionality (Authentication, Ad Manager, Analytics) there should
    /// be the requirement Interface to a service e.g. IAuthenticationService,
    /// he Service is then registered with this system allowing the availability of the service in an abstract
    /// way for all parts of the application.
    /// </summary>
    public static class Remote
    {
        public delegate void ServerResponseDelegate<in T>(T serverAction) where T : IRemoteService;

        public static readonly ServiceContainer<IRemoteService> Services = new ServiceContainer<IRemoteService>();

        public static T Service<T>() where T : IRemoteService
        {
            return Services.Get<T>();
        }

        /// <summary>
        /// Request a server response by send a request with the expectation of retriving a output,
        /// the client should initiate the failReponse delegate so that if the service to query is not registered you'll 
        /// receive a responce telling you that you didn't
        /// get the reponse you expected.
        /// </summary>
        /// <typeparam name="T">The type of service you wish to request a server response from.</typeparam>
        /// <param name="serverAction">A call back with the request.</param>
        /// <param name="failReponse">A call back when the response fails.</param>
        public static void Request<T>(Action<T> serverAction, Action failReponse) where T : IRemoteService
        {
            try
            {
                T service;
                if (Services.Find(out service) == false)
                {
                    // A null failure callback is allowed; a missing service then just returns.
                    if (failReponse != null)
                    {
                        failReponse.Invoke();
                    }
                    return;
                }
                // If the action throws partway through, failReponse still runs, so the failure
                // callback can follow an action that has partly run.
                serverAction(service);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                if (failReponse != null)
                {
                    failReponse();
                }
            }
        }
    }
}
