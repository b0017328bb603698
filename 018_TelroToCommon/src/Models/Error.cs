namespace TelroTo.Common.Models
{
    /// <summary>
    /// An error code with its message, as returned by a service.
    /// </summary>
    public class Error<T>
    {
        public Error(T errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public T ErrorCode { get; }

        public string Message { get; }
    }
}
