using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using TelroTo.Web.Model.Api.DataAnnotations;

namespace TelroTo.WebApi.Attributes
{
    /// <summary>
    /// Lets the action run only for an authenticated caller holding one of the privileges named
    /// (comma separated, e.g. "Api" or "Api/Debug") as a privilege claim. [AllowAnonymous] lifts
    /// the check. An anonymous caller gets 401, an authenticated one without the privilege 403.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class PrivilegeAuthorization : AuthorizeAttribute
    {
        public PrivilegeAuthorization(string privilege)
        {
            Privilege = privilege;
        }

        public string Privilege { get; }

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            var principal = actionContext.ControllerContext.RequestContext.Principal;

            // The claim check is the one the web model applies to its properties.
            return base.IsAuthorized(actionContext) &&
                   Privilege.Split(',').Any(privilege => new AuthorizeProperty(privilege.Trim()).IsAuthorized(principal));
        }

        protected override void HandleUnauthorizedRequest(HttpActionContext actionContext)
        {
            var identity = actionContext.ControllerContext.RequestContext.Principal?.Identity;
            if (identity != null && identity.IsAuthenticated)
            {
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Forbidden);
                return;
            }

            base.HandleUnauthorizedRequest(actionContext);
        }
    }
}
