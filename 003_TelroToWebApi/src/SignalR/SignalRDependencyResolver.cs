/*
 * Lets SignalR resolve services from a Unity container, and falls back to SignalR's default
 * resolver for any type the container has not registered.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR;
using Unity;

namespace TelroTo.WebApi.SignalR
{
    public class SignalRDependencyResolver : DefaultDependencyResolver
    {
        private readonly IUnityContainer _container;

	    public SignalRDependencyResolver(IUnityContainer container)
	    {
	        _container = container;
	    }

	    public override object GetService(Type serviceType)
        {
            // IsRegistered is checked first so that unregistered types go to the base resolver
            // instead of Unity.
            return _container.IsRegistered(serviceType) ? _container.Resolve(serviceType) : base.GetService(serviceType);
        }

        public override IEnumerable<object> GetServices(Type serviceType)
        {
            return _container.IsRegistered(serviceType) ? _container.ResolveAll(serviceType) : base.GetServices(serviceType);
        }
    }
}
