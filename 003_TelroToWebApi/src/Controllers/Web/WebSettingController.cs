/*
 * Backs the GUS settings screen over HTTP. A group of GET endpoints each return a single setting
 * from the injected IWebProxy, a PUT saves a whole GusConfiguration, and a POST checks the current
 * password. Each action hands back the proxy's result directly, with no caching or reshaping in
 * the controller. The save action is the only one here that also carries a TrailAudit attribute,
 * labelled "Save GUS Settings".
 */
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Web.Products;
using TelroTo.Web.Model.Web.Settings;
using TelroTo.Web.Proxy;
using System.Collections.Generic;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Web
{
	public class WebSettingController : ApiController
	{
		private readonly IWebProxy _webProxy;

		public WebSettingController(IWebProxy webProxy)
		{
			_webProxy = webProxy;
		}

		#region Routing GET

		[RouteAttribute("Web/Settings/Downloads")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public DownloadSettings GetDownloadSettings()
		{
			return _webProxy.GetDownloadSettings();
		}

		[RouteAttribute("Web/Settings/IsBackgroundCheckDisabled")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public bool GetIsBackgroundCheckDisabled()
		{
			return _webProxy.IsBackgroundCheckDisabled();
		}

		/// <summary>
		/// The route name and the proxy method differ: clients call SlavesBackgroundCheckDisabled,
		/// and the value comes from GetForceDisableBackgroundCheck.
		/// </summary>
		[RouteAttribute("Web/Settings/SlavesBackgroundCheckDisabled")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public bool GetForceDisableBackgroundCheck()
		{
			return _webProxy.GetForceDisableBackgroundCheck();
		}

		/// <summary>
		/// Route IsWebPageDisabledExternally is answered by the proxy's IsLocalMachineOnly.
		/// </summary>
		[RouteAttribute("Web/Settings/IsWebPageDisabledExternally")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public bool GetIsLocalMachineOnly()
		{
			return _webProxy.IsLocalMachineOnly();
		}

		[RouteAttribute("Web/Settings/Logs")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public LogSettings GetLogSettings()
		{
			return _webProxy.GetLogSettings();
		}

		/// <summary>
		/// Route MainGusAddress is served by the proxy's GetMasterGus.
		/// </summary>
		[RouteAttribute("Web/Settings/MainGusAddress")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public string GetMasterGus()
		{
			return _webProxy.GetMasterGus();
		}

		/// <summary>
		/// Despite the route segment Proxy, this returns the list of peer configurations.
		/// </summary>
		[RouteAttribute("Web/Settings/Proxy")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IEnumerable<PeerConfiguration> GetPeerConfigurations()
		{
			return _webProxy.GetPeerConfigurations();
		}

		[RouteAttribute("Web/Settings/ServerAddresses")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IEnumerable<ServerAddress> GetServerAddresses()
		{
			return _webProxy.GetServerAddresses();
		}

		[RouteAttribute("Web/Settings/SupportedProductTypes")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public IEnumerable<SupportedProductType> GetSupportedProductTypes()
		{
			return _webProxy.GetSupportedProductTypes();
		}

		[RouteAttribute("Web/Settings/GusServiceUsername")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public string GetGusServiceUsername()
		{
			return _webProxy.GetGusServiceUsername();
		}

		[RouteAttribute("Web/Settings/WebProxyAddress")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public string GetWebProxyAddress()
		{
			return _webProxy.GetWebProxyAddress();
		}

		#endregion

		#region Routing PUT

		[RouteAttribute("Web/Settings/Save")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[TrailAudit("Save GUS Settings")]
		[HttpPut]
		public Dictionary<int, string> SetConfiguration( [FromBody] GusConfiguration configuration )
		{
			// The proxy's dictionary is returned as the response; its int keys and message values
			// come entirely from the proxy.
			return _webProxy.SetConfiguration( configuration );
		}

		#endregion

		#region Routing POST

		[RouteAttribute("Web/Settings/ValidatePassword")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpPost]
		public bool ValidateCurrentPassword( [FromBody] PasswordValidate password )
		{
			// Order matters here: a failed binding or a null body returns false before
			// password.CurrentPassword is read, so a missing body yields false and not a
			// NullReferenceException. The proxy is asked only when both checks pass.
			return ModelState.IsValid && password != null && _webProxy.ValidateCurrentPassword( password.CurrentPassword );
		}

		#endregion

		/// <summary>
		/// The actions below sit outside the regions but follow the same GET pass-through pattern.
		/// </summary>
		[RouteAttribute("Web/Settings/ServerAdminPort")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public int GetServerAdminPort()
		{
			// The port goes back as a bare JSON number.
			return _webProxy.GetServerAdminPort();
		}

		[RouteAttribute("Web/Settings/IsScGusIntegrationDisabled")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public bool IsScGusIntegrationDisabled()
		{
			return _webProxy.IsScGusIntegrationDisabled();
		}

		[RouteAttribute("Web/Settings/MachineName")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public string GetGusMachineName()
		{
			return _webProxy.GetGusMachineName();
		}

		[RouteAttribute("Web/Settings/UseMainAsProxy")]
		[RedirectToHttps]
		[PrivilegeAuthorization("Web")]
		[HttpGet]
		public bool UseMainGusAsProxy()
		{
			return _webProxy.UseMainGusAsProxy();
		}
	}
}
