/*
 * An attribute holding one privilege name, with a check that a principal is authenticated and
 * carries a privilege claim whose value matches that name, ignoring case.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

using TelroTo.Common.Authentication;

namespace TelroTo.Web.Model.Api.DataAnnotations
{
    public class AuthorizeProperty : Attribute
    {
        public string Privilege { get; }

        public AuthorizeProperty(string privilege)
        {
            Constants.Privileges.List.Any(x => x.Equals(privilege, StringComparison.InvariantCultureIgnoreCase));

            Privilege = privilege;
        }

        public bool IsAuthorized(IPrincipal principal)
        {
            if (principal == null)
                return false;

            // A blank privilege lets in any non-null principal, whether authenticated or not.
            if (string.IsNullOrWhiteSpace(Privilege))
                return true;

            // Fails when the principal is not a ClaimsPrincipal, is unauthenticated, or has no
            // privilege-type claim with a matching value; for example, Privilege "Admin" matches a
            // claim value "admin".
            if (!(principal is ClaimsPrincipal claimsPrincipal) ||
                claimsPrincipal.Identity?.IsAuthenticated != true ||
                claimsPrincipal.Claims == null ||
                !claimsPrincipal.Claims.Any(x => 
                    x.Type.Equals("https://schemas.lantedor.com/gus/identity/claims/v1/privilege", StringComparison.InvariantCultureIgnoreCase) &&
                    x.Value.Equals(Privilege, StringComparison.InvariantCultureIgnoreCase)))
                return false;

            return true;
        }
    }
}
