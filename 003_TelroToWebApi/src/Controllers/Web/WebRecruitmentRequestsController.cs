/*
 * Handles two POST operations: fetching certificates for machines, and recruiting each listed
 * machine through the injected IWebProxy. Recruitment turns one RecruitmentInformation into one
 * RecruitmentRequest per address, all sharing the main address and credentials, and keeps going
 * after a failure, collecting one error per address. Exceptions are logged through a logger
 * created for this controller and become either a 500 or a per-machine error entry.
 */
using TelroTo.WebApi.Attributes;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Web.Recruitments;
using TelroTo.Web.Proxy;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Web
{
	public class WebRecruitmentRequestsController : ApiController
	{
		private readonly ILoggerHelper _logger;
		private readonly IWebProxy _webProxy;

		public WebRecruitmentRequestsController(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
		{
			_logger = logHelperFactory.CreateLoggerHelper( "WebRecruitmentRequestsController" );
			_webProxy = webProxy;
		}

		[RouteAttribute("Web/RecruitmentRequests/Certificates")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpPost]
		public async Task<IHttpActionResult> GetMachinesCertificate([FromBody] CertificatesRequest certificatesRequest)
		{
			// A failed model binding returns 400 before the proxy is called.
			if ( !ModelState.IsValid )
			{
				return BadRequest( CommonResources.STE_ERROR_INVALID_REQUEST );
			}

			try
			{
				IEnumerable<CertificatesResult> certificatesResults = await _webProxy.GetCertificates( certificatesRequest );
				return Ok( certificatesResults );
			}
			catch ( System.Exception e )
			{
				_logger.TraceError( e, "An error has occurred trying to get machine certificates" );
				// Any proxy exception is logged and reported as a bare 500 without its details.
				return InternalServerError();
			}
		}

		[RouteAttribute("Web/RecruitmentRequests")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpPost]
		public IHttpActionResult RecruitMachine([FromBody] RecruitmentInformation recruitmentInformation)
		{
			if (!ModelState.IsValid)
			{
				return BadRequest(CommonResources.STE_ERROR_INVALID_REQUEST);
			}

			// A null body or an empty address list leaves nothing to recruit, so it gets the same
			// 400 as a binding failure.
			if ( recruitmentInformation == null || recruitmentInformation.MachineAddresses.IsNullOrEmpty() )
			{
				return BadRequest( CommonResources.STE_ERROR_INVALID_REQUEST );
			}

			IDictionary<string, string> recruitMachinesErrors = new Dictionary<string, string>();

			// Machines are recruited one after another; a slow or failing machine delays the ones
			// after it.
			foreach ( string machineAddress in recruitmentInformation.MachineAddresses )
			{
				RecruitmentRequest recruitmentRequest = new RecruitmentRequest
				{
					MainGusAddress = recruitmentInformation.MainGusAddress,
					MachineAddress = machineAddress,
					DomainUserCredentials = recruitmentInformation.DomainUserCredentials
				};

				try
				{
					KeyValuePair<RecruitmentResultTypes, string> recruitmentResult = _webProxy.Recruit( recruitmentRequest );

					// Any result other than RecruitedToMachine counts as a failure, and its
					// message becomes the error for that address.
					if ( recruitmentResult.Key != RecruitmentResultTypes.RecruitedToMachine )
					{
						_logger.TraceError($"{recruitmentResult.Value} for machine %%{recruitmentRequest.MachineAddress}%%");

						// If an address is listed twice and its first attempt already failed, this
						// Add throws on the repeated key; the catch below then adds the same key
						// again, and that throw leaves the action.
						recruitMachinesErrors.Add( recruitmentRequest.MachineAddress, recruitmentResult.Value );
					}
				}
				catch ( System.Exception exception )
				{
					_logger.TraceError(exception, "An error has occurred trying to recruit machines");

					recruitMachinesErrors.Add( recruitmentRequest.MachineAddress, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_UNKNOWN_ERROR );
				}
			}

			// Always 200 once the loop ends: the body maps each failed address to its message, and
			// an empty map means every machine was recruited.
			return Ok( recruitMachinesErrors );
		}
	}
}
