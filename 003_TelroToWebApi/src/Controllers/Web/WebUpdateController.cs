/*
 * Exposes update operations for callers holding the Web privilege by passing each action to the
 * web proxy. The actions trigger and read online checks, list local, current and plugin updates,
 * report installation results and start download and install. Most actions return the proxy's
 * result unchanged. RequiresAdditionnalInformation is the one that catches failures, logging them
 * and converting them into an HTTP 500.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using TelroTo.WebApi.Attributes;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Web.Products;
using TelroTo.Web.Model.Web.Updates;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;


namespace TelroTo.WebApi.Controllers.Web
{
    /// <summary>
    /// This controller handles all requests regarding the updates
    /// </summary>
    /// <remarks>GUS service must be running to have access to these APIs.</remarks>
    public class WebUpdateController : ApiController
    {
        /// <summary>
        /// Used only by RequiresAdditionnalInformation to log failures.
        /// </summary>
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;


        public WebUpdateController(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper("WebHomeController");
            _webProxy = webProxy;
        }

        #region GET requests

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/Refresh")]
        [HttpGet]
        public HttpStatusCode CheckForUpdate()
        {
            // The check is started through the proxy and the action then returns OK as its value;
            // an exception from the proxy propagates instead.
            _webProxy.WebUpdateCheckForUpdate();
            return HttpStatusCode.OK;
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/LastCheck")]
        [HttpGet]
        public string GetLastOnlineCheck()
        {
            return _webProxy.GetLastOnlineCheck();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/Local")]
        [HttpGet]
        public IEnumerable<CheckForUpdateProductResult> GetLocalUpdates()
        {
            // Returns the proxy's cached local update results; this action itself starts no new
            // check.
            return _webProxy.GetCachedLocalUpdates();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/Current")]
        [HttpGet]
        public IEnumerable<ProductInstallationState> GetCurrentUpdateItems()
        {
            return _webProxy.GetCurrentUpdateItems();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/Results")]
        [HttpGet]
        public ProductInstallationResults GetInstallationResults()
        {
            return _webProxy.GetInstallationResults();
        }

        /// <summary>
        /// Returns GUS local update requirement state.
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/Gus/Required")]
        [HttpGet]
        public HttpStatusCode LocalGusUpdateRequired()
        {
            _webProxy.LocalGusUpdateRequired();
            return HttpStatusCode.OK;
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/AdditionnalInformation")]
        [HttpPut]
        public IEnumerable<GpackItemType> RequiresAdditionnalInformation(
            IEnumerable<ProductUpdateInformation> selectedProducts)
        {
            try
            {
                return _webProxy.RequiresAdditionnalInformation(selectedProducts);
            }
            catch (Exception ex)
            {
                // Every exception is logged with its details here and then replaced by a 500
                // response whose content is null, so the client receives the status but not the
                // exception.
                _logger.TraceError(ex, @"An error occured while trying to get products that requires additional information");

                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError)
                {
                    Content = null
                });
            }
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [TrailAudit("Download or Install Updates")]
        [Route("Web/Updates/Update")]
        [HttpPut]
        public void UpdateProducts(ProductUpdateInformations selectedProducts)
        {
            // A void action, so a completed call is answered with 204 No Content and nothing from
            // the proxy call reaches the client.
            _webProxy.DownloadAndInstall(selectedProducts);
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/UpdatableProductTypes")]
        [HttpGet]
        public IEnumerable<SupportedProductType> GetUpdatableProductTypes()
        {
            return _webProxy.GetUpdatableProductTypes();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Updates/Plugins")]
        [HttpGet]
        public IEnumerable<LocalProductsAndUpdatesResult> GetPlugins()
        {
            return _webProxy.GetPlugins();
        }
        #endregion
    }
}
