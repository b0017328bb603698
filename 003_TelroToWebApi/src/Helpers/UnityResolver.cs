/*
 * Lets Web API build its controllers and services from a Unity container. Single and multiple
 * resolutions are forwarded to the container, and each dependency scope wraps a child container
 * that is disposed together with the scope.
 */
using Unity;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using System;
using System.Linq;

using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.WebApi.Helpers
{
    public class UnityResolver : IDependencyResolver
    {
        protected IUnityContainer Container;

        public UnityResolver(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(CommonResources.STE_CONTAINER_ARGUMENT_EXCEPTION);
            }
            this.Container = container;
        }

        public object GetService(Type serviceType)
        {
            try
            {
                return this.Container.Resolve(serviceType);
            }
            catch (ResolutionFailedException )
            {
               // Returning null on a failed resolution lets Web API fall back to its own default
               // for the type, as its resolver contract expects.
               return null;
            }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            try
            {
                return this.Container.ResolveAll(serviceType);
            }
            catch (ResolutionFailedException)
            {
                return  Enumerable.Empty<object>();
            }
        }

        public IDependencyScope BeginScope()
        {
            var child = this.Container.CreateChildContainer();
            return new UnityResolver(child);
        }

        public void Dispose()
        {
            // Disposing releases this resolver's own container, so a scope releases only its child
            // container while the root resolver releases the root.
            this.Container.Dispose();
        }
    }
}
