// Stand-in for Microsoft.Owin.Security.AuthenticationTicket (the OWIN libraries are not served here): the
// identity a bearer token carries, with the time it was issued and the time it expires.
using System;
using System.Security.Claims;

namespace Microsoft.Owin.Security
{
    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, DateTimeOffset issuedUtc, DateTimeOffset expiresUtc)
        {
            Identity = identity;
            IssuedUtc = issuedUtc;
            ExpiresUtc = expiresUtc;
        }

        public ClaimsIdentity Identity { get; }

        public DateTimeOffset IssuedUtc { get; }

        public DateTimeOffset ExpiresUtc { get; }
    }
}
