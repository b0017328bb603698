/*
 * Forwards product queries to the web proxy for callers holding the Web privilege: notes,
 * versions, update warnings and a CSV export. Each result is returned as the proxy gives it.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Web.Products;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;


namespace TelroTo.WebApi.Controllers.Web
{
    /// <summary>
    /// This controller handles all requests regarding the products inside the current solution.
    /// </summary>
    /// <remarks>GUS service must be running to have access to these APIs.</remarks>
    public class WebProductController : ApiController
    {
        private readonly IWebProxy _webProxy;

        public WebProductController(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        #region GET requests

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Products/Notes")]
        [HttpGet]
        public IEnumerable<ProductNote> GetProductNotes()
        {
            return _webProxy.GetProductNotes();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Products/Versions")]
        [HttpGet]
        public IEnumerable<ProductVersion> GetProductVersions()
        {
            return _webProxy.GetProductVersions();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Products/Warnings")]
        [HttpPut]
        public IEnumerable<ProductWarnings> GetUpdateWarnings(IEnumerable<ProductSelectedUpdate> updates)
        {
            // Uses PUT, which lets the selected updates be read from the request body.
            return _webProxy.GetUpdateWarnings(updates);
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Web")]
        [Route("Web/Products/CsvFile")]
        [HttpGet]
        public HttpResponseMessage GetCsvFile()
        {
            // The proxy's CSV text is wrapped in StringContent, which defaults to a text/plain
            // UTF-8 body, and the message keeps its default status of 200.
            return new HttpResponseMessage
            {
                Content = new StringContent(_webProxy.GetCsvFile())
            };
        }
        #endregion
    }
}
