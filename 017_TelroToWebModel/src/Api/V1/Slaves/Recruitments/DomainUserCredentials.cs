/*
 * A domain user name and password sent with a recruitment request.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Recruitments
{
    public class DomainUserCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
