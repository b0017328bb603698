/*
 * Holds an error's type, numeric code and message, all settable.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class Error
    {
        public ErrorTypes ErrorType { get; set; }
        public int ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
