/*
 * Action filter that answers 400 when any bound action argument is null, naming the first such
 * argument in the message.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace TelroTo.WebApi.Controllers.Api.DataAnnotations
{
    /// <summary>
    /// This attribute validates if al lthe arguments aren't null
    /// </summary>
    public class ValidateNullArgumentAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // FirstOrDefault yields null when no argument is null, so the check below lets the
            // action run; setting Response stops it.
            var nameNull = actionContext.ActionArguments.Where(x => x.Value == null).Select(x => x.Key).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(nameNull))
            {
                actionContext.Response = actionContext.Request.CreateErrorResponse(
                    HttpStatusCode.BadRequest,
                    "Value cannot be null. Argument name " + nameNull);
            }
        }
    }
}
