namespace TelroTo.Common.RequestHandlers
{
    /// <summary>
    /// A request without a result, sent through the <see cref="IMediator"/>.
    /// </summary>
    public interface IRequest
    {
    }

    /// <summary>
    /// A request whose handler returns a <typeparamref name="TResponse"/>.
    /// </summary>
    public interface IRequest<TResponse>
    {
    }
}
