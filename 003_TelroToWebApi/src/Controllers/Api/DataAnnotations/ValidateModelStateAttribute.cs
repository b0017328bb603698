/*
 * Action filter that stops an action from running when model binding or validation recorded
 * errors, answering 400 with the model state errors as the body.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace TelroTo.WebApi.Controllers.Api.DataAnnotations
{
    /// <summary>
    /// This attribute validates the model
    /// </summary>
    public class ValidateModelStateAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            if (!actionContext.ModelState.IsValid)
            {
                // Setting Response short-circuits the action.
                actionContext.Response = actionContext.Request.CreateErrorResponse(
                    HttpStatusCode.BadRequest, actionContext.ModelState);
            }
        }
    }
}
