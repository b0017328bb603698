using System;
using System.Security.Claims;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace TelroTo.WebApi.Attributes
{
    /// <summary>
    /// Lets the action run only for a secondary server: a caller authenticated by its client
    /// certificate, whose identity carries its GUS id claim. An anonymous caller gets 401, any
    /// other caller 403.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class SlavePrivilegeAuthorization : PrivilegeAuthorization
    {
        public const string GusIdClaimType = "https://schemas.lantedor.com/gus/identity/claims/v1/gusid";

        public SlavePrivilegeAuthorization()
            : base(string.Empty)
        {
        }

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            var principal = actionContext.ControllerContext.RequestContext.Principal as ClaimsPrincipal;
            return principal?.Identity != null && principal.Identity.IsAuthenticated &&
                   principal.HasClaim(claim => claim.Type.Equals(GusIdClaimType, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
