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
    }

    /// <summary>Nothing registers services with this stand-in, so it has none of its own to give.</summary>
    public class DefaultDependencyResolver : IDependencyResolver
    {
        public virtual object GetService(Type serviceType)
        {
            return null;
        }

        public virtual IEnumerable<object> GetServices(Type serviceType)
        {
            return Enumerable.Empty<object>();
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
