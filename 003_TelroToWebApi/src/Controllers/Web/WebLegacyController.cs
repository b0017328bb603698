/*
 * Serves a set of older GET routes under api/v1 and api/v2 that do no work and answer with an
 * empty 200, plus one route that returns product configurations from the injected IWebProxy.
 * ApiExplorerSettings with IgnoreApi hides the whole controller from Web API's ApiExplorer, so
 * these routes stay out of generated API descriptions. Every action carries the same
 * HTTPS-redirect and "Web" privilege attributes as the other web controllers.
 */
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Web.Legacy;
using TelroTo.Web.Proxy;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Description;

namespace TelroTo.WebApi.Controllers.Web
{
	[ApiExplorerSettings(IgnoreApi = true)]
	public class WebLegacyController : ApiController
	{
		/// <summary>
		/// Only GetProductConfigurations reads this proxy; the other actions never touch it.
		/// </summary>
		private readonly IWebProxy _webProxy;

		public WebLegacyController(IWebProxy webProxy)
		{
			_webProxy = webProxy;
		}

		/// <summary>
		/// This action and the next five ignore the request and return Ok() with no content, so a
		/// caller gets status 200 and an empty body.
		/// </summary>
		[RouteAttribute("api/v1/ProductConfigurations")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IHttpActionResult GetLegacyProductConfigurations()
		{
			return Ok();
		}

		[RouteAttribute("api/v2/Installation/Results")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IHttpActionResult GetLegacyInstallationResults()
		{
			return Ok();
		}

		[RouteAttribute("api/v1/ProductVersions")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IHttpActionResult GetLegacyProductVersions()
		{
			return Ok();
		}

		[RouteAttribute("api/v1/LocalUpdates")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IHttpActionResult GetLegacyLocalUpdates()
		{
			return Ok();
		}

		[RouteAttribute("api/v1/ProductNotes")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IHttpActionResult GetLegacyProductNotes()
		{
			return Ok();
		}

		/// <summary>
		/// Bound to api/v1/LastOnlineCheck; like the routes above it returns only an empty 200.
		/// </summary>
		[RouteAttribute("api/v1/LastOnlineCheck")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IHttpActionResult RegisterToSlave()
		{
			return Ok();
		}

		[RouteAttribute("Web/Settings/Products/AutomaticDownloadConfiguration")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IEnumerable<ProductConfiguration> GetProductConfigurations()
		{
			// The proxy's sequence is passed through unchanged, and Web API serializes it as the
			// response body.
			return _webProxy.GetProductConfigurations();
		}
	}
}
