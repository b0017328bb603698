// Stand-in for the SignalR 2 server's Microsoft.AspNet.SignalR.IDependencyResolver and DefaultDependencyResolver
// (the SignalR server is not served here): where hubs find their services.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AspNet.SignalR
{
    public interface IDependencyResolver : IDisposable
    {
        object GetService(Type serviceType);

        IEnumerable<object> GetServices(Type serviceType);

        void Register(Type serviceType, Func<object> activator);
    }

    public class DefaultDependencyResolver : IDependencyResolver
    {
        private readonly Dictionary<Type, List<Func<object>>> _activators = new Dictionary<Type, List<Func<object>>>();

        public virtual object GetService(Type serviceType)
        {
            List<Func<object>> activators;
            return _activators.TryGetValue(serviceType, out activators) ? activators.Last()() : null;
        }

        public virtual IEnumerable<object> GetServices(Type serviceType)
        {
            List<Func<object>> activators;
            return _activators.TryGetValue(serviceType, out activators) ? activators.Select(activator => activator()).ToList() : Enumerable.Empty<object>();
        }

        public virtual void Register(Type serviceType, Func<object> activator)
        {
            List<Func<object>> activators;
            if (!_activators.TryGetValue(serviceType, out activators))
            {
                _activators[serviceType] = activators = new List<Func<object>>();
            }

            activators.Add(activator);
        }

        public void Dispose()
        {
        }
    }

    public static class DependencyResolverExtensions
    {
        public static T Resolve<T>(this IDependencyResolver resolver)
        {
            return (T)resolver.GetService(typeof(T));
        }
    }
}
