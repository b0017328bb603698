/*
 * Error detail from a request: a message and a numeric code.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class RequestErrorDetail
    {
        public string Message { get; set; }
        public int ErrorCode { get; set; }
    }
}
