namespace TelroTo.WebApi.Controllers.Api.Errors
{
    /// <summary>
    /// This class encapsulates the REST api error
    /// </summary>
    public class ApiError
    {
        /// <summary>
        /// Numeric error code sent alongside the readable Message.
        /// </summary>
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
