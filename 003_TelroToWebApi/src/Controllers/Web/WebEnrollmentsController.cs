/*
 * Serves the web UI's read-only enrollment queries: server and workstation lists, one machine's
 * enrollment details, the count of pending machines and a session by id. Each action forwards
 * straight to the web proxy and returns its value for Web API to serialize. There is no try/catch,
 * so proxy exceptions go to the framework's own error handling. It derives from ApiController
 * rather than BaseController, so it keeps its own logger and has none of the shared logging or
 * result helpers.
 */
using System.Web.Http;
using TelroTo.Common.Logging;
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Proxy;
using System.Collections.Generic;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Web.Slaves;

namespace TelroTo.WebApi.Controllers.Web
{
    public class WebEnrollmentsController : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public WebEnrollmentsController(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            // The logger name is a fixed string rather than one taken from the runtime type.
            _logger = logHelperFactory.CreateLoggerHelper("WebEnrollmentsController");
            _webProxy = webProxy;
        }

        /// <summary>
        /// Every action here requires the Web privilege rather than Api and uses routes outside the
        /// versioned api prefix.
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Enrollments/Slaves/Servers")]
        [HttpGet]
        public IEnumerable<Slave> GetEnrollmentsServers()
        {           
            // Servers and workstations come from separate proxy calls, and the two lists are never
            // merged in this controller.
            return _webProxy.GetWebEnrollmentsServers();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Enrollments/Slaves/Workstations")]
        [HttpGet]
        public IEnumerable<Slave> GetEnrollmentsWorkstations()
        {
            return _webProxy.GetWebEnrollmentsWorkstations();
        }

        /// <summary>
        /// The id route segment is passed to the proxy unchanged as a string, with no format check
        /// here.
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Enrollments/Slaves/{id}/Details")]
        [HttpGet]
        public SlaveEnrollmentDetails GetSlaveEnrollmentDetails(string id)
        {
            return _webProxy.GetSlaveEnrollmentDetails(id);
        }       

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Enrollments/Pending/Count")]
        [HttpGet]
        public int GetPendingMachinesCount()
        {
            // Returns a bare integer, which is serialized as a plain JSON number.
            return _webProxy.GetPendingMachinesCount();
        }

        /// <summary>
        /// Looks up a session by the string id from the route and sends back whatever the proxy
        /// returns.
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Enrollments/Sessions/{id}")]
        [HttpGet]
        public Session GetSession(string id)
        {
            return _webProxy.GetSession(id);
        }

        private string GetEnrollmentMachineApproveErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case (int)GuProxyErrors.EnrollmentInvalidCertificate:
                    return CommonResources.STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_INVALID_CERTIFICATE;
                case (int)GuProxyErrors.CouldNotEnrollAlreadyEnrolled:
                    return CommonResources.STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_ALREADY_ENROLLED;
                case (int)Common.Messages.Errors.UnableToFindMachine:
                    return CommonResources.STE_ERROR_UNABLE_TO_FIND_MACHINE;
                case (int)Common.Messages.Errors.NoMachineConnectedForThisSession:
                    return CommonResources.STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_NOT_CONNECTED;
                case (int)GuProxyErrors.ApproveRejectMachineMachineRejected:
                    return CommonResources.STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_REJECTED;
                default:
                    return CommonResources.STE_MESSAGE_FAILED_TO_APPROVE_MACHINE;
            }
        }

        private string GetEnrollmentMachineRejectErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case (int)Common.Messages.Errors.UnableToFindMachine:
                    return CommonResources.STE_ERROR_UNABLE_TO_FIND_MACHINE;
                case (int)Common.Messages.Errors.FailedToProcessWebServerRequest:
                    return CommonResources.STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_ON_MASTER;
                case (int)GuProxyErrors.ApproveRejectMachineMachineAlreadyRejected:
                    return CommonResources.STE_MESSAGE_FAILED_TO_REJECT_MACHINE_ALREADY_REJECTED;
                default:
                    return CommonResources.STE_MESSAGE_FAILED_TO_REJECT_MACHINE;
            }
        }

        private string GetEnrollmentMachineDeleteErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case (int)Common.Messages.Errors.UnableToFindMachine:
                    return CommonResources.STE_ERROR_UNABLE_TO_FIND_MACHINE;
                case (int)Common.Messages.Errors.FailedToProcessWebServerRequest:
                    return CommonResources.STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_ON_MASTER;
                default:
                    return CommonResources.STE_MESSAGE_FAILED_TO_RESET_MACHINE;
            }
        }

        /// <summary>
        /// Disposes the logger only when disposing is true, after the base controller has released
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _logger?.Dispose();
            }
        }
    }
}
