/*
 * Exposes master-side endpoints that each forward to the injected IWebProxy: reading master
 * parameters, checking stored credentials, triggering slave updates and asking whether a service
 * user is an admin. The controller keeps no state beyond the proxy.
 */
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Web.Settings;
using TelroTo.Web.Proxy;
using System.Collections.Generic;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Web
{
	public class WebMasterController : ApiController
	{
		private readonly IWebProxy _webProxy;

		public WebMasterController(IWebProxy webProxy)
		{
			_webProxy = webProxy;
		}

		[RouteAttribute("Web/Master/Parameters")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public MasterGusParameters GetMasterGusParameters()
		{
			return _webProxy.ApiMasterGetMasterGusParameters();
		}

		[RouteAttribute("Web/Master/AreScCredentialsValid")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public Dictionary<int, string> AreCredentialsValid()
		{
			// The proxy fills this dictionary in place instead of returning a result, so an empty
			// dictionary in the response means no entries were added.
			Dictionary<int, string> credentialErrors = new Dictionary<int, string>();
			_webProxy.ValidateAllCredentials( credentialErrors);

			return credentialErrors;
		}

		[RouteAttribute("Web/Master/Updates")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpPost]
		public void GetSlaveUpdates()
		{
			// Void action, so Web API answers 204 No Content once the proxy call returns.
			_webProxy.GetSlaveUpdates();
		}

		[RouteAttribute("Web/Master/IsServiceUserAdmin")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpPost]
		public bool IsServiceUserAdmin([FromBody] DomainUserCredentials serviceCrendential)
		{
			// The proxy's answer is sent back as a bare boolean body.
			return _webProxy.IsUserAdmin(serviceCrendential);
		}
	}
}
