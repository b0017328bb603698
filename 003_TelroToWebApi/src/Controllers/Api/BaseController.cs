/*
 * Abstract base for the API controllers. It creates a logger per controller and adds status
 * results for 400 with coded errors, 204, 409, 422 and 303. It also provides warning and error
 * logging that appends optional details as indented JSON. The model state and null argument
 * validation attributes apply to every derived controller. The logger is owned by the controller
 * instance and disposed with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using TelroTo.Common.Logging;
using TelroTo.WebApi.Controllers.Api.DataAnnotations;
using TelroTo.WebApi.Controllers.Api.Errors;
using Newtonsoft.Json;

namespace TelroTo.WebApi.Controllers.Api
{
    [ValidateModelState]
    [ValidateNullArgument]
    public abstract class BaseController : ApiController
    {
        protected ILoggerHelper Logger { get; }

        protected BaseController(ILogHelperFactory logHelperFactory)
        {
            // GetType() returns the runtime type, so each derived controller logs under its own
            // name, for example ApiProductUpdateController.
            Logger = logHelperFactory.CreateLoggerHelper(GetType().Name);
        }

        #region Action Results

        /// <summary>
        /// Turns each dictionary entry into an ApiError with the key as Code; for example, {3: "Bad
        /// id"} becomes [{Code: 3, Message: "Bad id"}]. The errors argument must not be null, since
        /// Select throws on null.
        /// </summary>
        protected IHttpActionResult BadRequest(string message, IDictionary<int, string> errors)
        {
            var content = new
            {
                Message = message,
                Errors = errors.Select(x => new ApiError { Code = x.Key, Message = x.Value }).ToList(),
            };

            return new BadRequestResult<object>(Request, content);
        }

        protected IHttpActionResult NoContent()
        {
            return new NoContentResult(Request);
        }

        protected IHttpActionResult Conflict(string message)
        {
            return new ConflictResult(Request, message);
        }

        protected IHttpActionResult UnprocessableEntity(string message)
        {
            return new UnprocessableEntityResult(Request, message);
        }

        /// <summary>
        /// With a blank location, the 303 carries no URI. Otherwise the string must parse as a URI
        /// or an ArgumentException is thrown, which callers inside a try block turn into 500.
        /// </summary>
        protected IHttpActionResult SeeOther(string location = null)
        {
            if (string.IsNullOrWhiteSpace(location))
            {
                return new SeeOtherResult(Request);
            }

            // Under Mono a path that starts with '/' would read as an absolute file URI.
            Uri uri;
            if (!Uri.TryCreate(location, location.StartsWith("/") ? UriKind.Relative : UriKind.RelativeOrAbsolute, out uri))
            {
                throw new ArgumentException("Invalid location.", nameof(location));
            }

            return new SeeOtherResult(Request, uri);
        }

        #endregion

        #region Protected Methods

        protected void LogWarning(Exception e, string message)
        {
            LogWarning(e, message, null);
        }

        /// <summary>
        /// A null message becomes empty, and details are appended between %% markers. The exception
        /// is passed on only when present, which selects the matching trace overload.
        /// </summary>
        protected void LogWarning(Exception e, string message, object details)
        {
            var messageWithDetails = message ?? string.Empty;

            if (details != null)
            {
                var detailsMessage = SerializeObject(details);

                if (detailsMessage != null)
                {
                    messageWithDetails += Environment.NewLine + "%%Details: " + Environment.NewLine + detailsMessage + "%%";
                }
            }

            if (e != null)
            {
                Logger.TraceWarning(e, messageWithDetails);
            }
            else
            {
                Logger.TraceWarning(messageWithDetails);
            }
        }

        protected void LogWarning(string message)
        {
            LogWarning(message, null);
        }

        protected void LogWarning(string message, object details)
        {
            LogWarning(null, message, details);
        }

        protected void LogError(Exception e, string message)
        {
            LogError(e, message, null);
        }

        /// <summary>
        /// Builds the message the same way as LogWarning, but traces it at error level.
        /// </summary>
        protected void LogError(Exception e, string message, object details)
        {
            var messageWithDetails = message ?? string.Empty;

            if (details != null)
            {
                var detailsMessage = SerializeObject(details);

                if (detailsMessage != null)
                {
                    messageWithDetails += Environment.NewLine + "%%Details: " + Environment.NewLine + detailsMessage + "%%";
                }
            }

            if (e != null)
            {
                Logger.TraceError(e, messageWithDetails);
            }
            else
            {
                Logger.TraceError(messageWithDetails);
            }
        }

        protected void LogError(string message)
        {
            LogError(message, null);
        }

        protected void LogError(string message, object details)
        {
            LogError(null, message, details);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// On failure the error is traced and null is returned, so the calling log method still
        /// writes the plain message instead of throwing out of the caller's catch block.
        /// </summary>
        private string SerializeObject(object o)
        {
            try
            {
                var settings = new JsonSerializerSettings { Formatting = Formatting.Indented };
                return JsonConvert.SerializeObject(o, settings);
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occured while serializing object.");
                return null;
            }
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// The logger is created for each controller instance, so it is released here along with
        /// the controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Logger?.Dispose();
        }

        #endregion
    }
}
