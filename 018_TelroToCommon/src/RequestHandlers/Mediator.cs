using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

using Unity;

namespace TelroTo.Common.RequestHandlers
{
    /// <summary>
    /// Resolves the handler of each request from the Unity container: an
    /// <see cref="IRequestHandler{TRequest}"/> or <see cref="IRequestHandler{TRequest,TResponse}"/>
    /// closed over the request's own type.
    /// </summary>
    public class Mediator : IMediator
    {
        private readonly IUnityContainer _container;

        public Mediator(IUnityContainer container)
        {
            _container = container;
        }

        public Task SendAsync(IRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return (Task)Handle(typeof(IRequestHandler<>).MakeGenericType(request.GetType()), request, cancellationToken);
        }

        public Task<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var handlerType = typeof(IRequestHandler<,>).MakeGenericType(request.GetType(), typeof(TResponse));
            return (Task<TResponse>)Handle(handlerType, request, cancellationToken);
        }

        /// <summary>
        /// A missing handler ends in the container's ResolutionFailedException. What the handler
        /// throws before returning its task is thrown as it is.
        /// </summary>
        private object Handle(Type handlerType, object request, CancellationToken cancellationToken)
        {
            var handler = _container.Resolve(handlerType);
            try
            {
                return handlerType.GetMethod("HandleAsync").Invoke(handler, new[] { request, cancellationToken });
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }
    }
}
