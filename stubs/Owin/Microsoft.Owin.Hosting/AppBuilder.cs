// Stand-in for the OWIN libraries' application builder (not served here): chains the middlewares added with
// Use in their order; the end of the chain answers 404.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    internal class AppBuilder : IAppBuilder
    {
        private readonly List<Func<AppFunc, AppFunc>> _middlewares = new List<Func<AppFunc, AppFunc>>();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IAppBuilder Use(object middleware, params object[] args)
        {
            // Only a middleware type is accepted in this stub; a delegate or an instance throws
            // ArgumentException here, unlike the OWIN AppBuilder, which also accepts both.
            var type = middleware as Type ?? throw new ArgumentException("A middleware type is expected.", nameof(middleware));
            _middlewares.Add(next => Create(type, next, args ?? new object[0]));
            return this;
        }

        public AppFunc Build()
        {
            AppFunc app = environment =>
            {
                environment[OwinKeys.ResponseStatusCode] = 404;
                return Task.FromResult(0);
            };
            for (var i = _middlewares.Count - 1; i >= 0; i--)
            {
                app = _middlewares[i](app);
            }

            return app;
        }

        private static AppFunc Create(Type type, AppFunc next, object[] args)
        {
            if (typeof(OwinMiddleware).IsAssignableFrom(type))
            {
                var middleware = (OwinMiddleware)Activator.CreateInstance(type, new object[] { new NextMiddleware(next) }.Concat(args).ToArray());
                return environment => middleware.Invoke(new OwinContext(environment));
            }

            var instance = Activator.CreateInstance(type, new object[] { next }.Concat(args).ToArray());
            var invoke = type.GetMethod("Invoke", new[] { typeof(IDictionary<string, object>) })
                ?? throw new MissingMethodException(type.FullName, "Invoke");
            return environment =>
            {
                try
                {
                    return (Task)invoke.Invoke(instance, new object[] { environment });
                }
                catch (TargetInvocationException exception)
                {
                    throw exception.InnerException ?? exception;
                }
            };
        }

        private sealed class NextMiddleware : OwinMiddleware
        {
            private readonly AppFunc _next;

            public NextMiddleware(AppFunc next)
                : base(null)
            {
                _next = next;
            }

            public override Task Invoke(IOwinContext context) => _next(context.Environment);
        }
    }
}
