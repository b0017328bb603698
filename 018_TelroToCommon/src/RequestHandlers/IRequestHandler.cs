using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.RequestHandlers
{
    /// <summary>
    /// Handles one kind of request without a result; registered in the container for the
    /// <see cref="Mediator"/> to find.
    /// </summary>
    public interface IRequestHandler<in TRequest> where TRequest : IRequest
    {
        Task HandleAsync(TRequest request, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Handles one kind of request and returns its result.
    /// </summary>
    public interface IRequestHandler<in TRequest, TResponse> where TRequest : IRequest<TResponse>
    {
        Task<TResponse> HandleAsync(TRequest request, CancellationToken cancellationToken);
    }
}
