/*
 * Holds one error as a numeric code paired with a message.
 */
namespace TelroTo.Web.Proxy.Exceptions
{
    public class Error
    {
        public int ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
