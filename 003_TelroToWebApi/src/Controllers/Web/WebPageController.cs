/*
 * Serves the web UI's HTML as server-rendered views. Each action asks HttpResponseHelper to render
 * a view by folder and name and wraps the resulting string in a response. Some actions first have
 * the helper add product, settings or error partials, chosen by the type the web proxy returns.
 * Pages marked WebPageAuthorization render only after that attribute admits the request; the
 * layout, error and certificate pages carry no such attribute.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using TelroTo.Business.Model.Certificates;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.WebApi.Attributes;
using TelroTo.WebApi.Helpers;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;


namespace TelroTo.WebApi.Controllers.Web
{
    /// <summary>
    /// Controller used to serve pages for the web 
    /// </summary>
    public class WebPageController : ApiController
    {
        private readonly IWebProxy _webProxy;
        /// <summary>
        /// Built here from the logger factory instead of being injected, so each controller
        /// instance has its own helper.
        /// </summary>
        private readonly HttpResponseHelper _httpHelper;
        private readonly IMediator _mediator;

        public WebPageController(ILogHelperFactory logHelperFactory, IWebProxy webProxy, IMediator mediator)
        {
            _webProxy = webProxy;
            _httpHelper = new HttpResponseHelper(logHelperFactory);
            _mediator = mediator;
        }

        #region GET requests

        [RedirectToHttps]
        [HttpGet]
        public HttpResponseMessage Index()
        {
            string response = _httpHelper.RenderView("Base", "Layout");
            return _httpHelper.CreateHttpResponse(response);
        }

        [RedirectToHttps]
        [WebPageAuthorization]
        [HttpGet]
        public HttpResponseMessage Login()
        {
            // Sends a 200 with no content; the outcome depends only on whether
            // WebPageAuthorization admits the request.
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [RedirectToHttps]
        [WebPageAuthorization]
        [HttpGet]
        public HttpResponseMessage HomeContent()
        {
            string response = _httpHelper.RenderViewWithoutModel("Home", "Index");
            // The Home view is rendered first and the partials are then added to that string for
            // the type from the proxy, so this call works on the previous call's output.
            response = _httpHelper.IncludeProductsPartials(response, _webProxy.WebPageGetGusType());
            return _httpHelper.CreateHttpResponse(response);
        }

        [RedirectToHttps]
        [WebPageAuthorization]
        [HttpGet]
        public HttpResponseMessage SettingContent()
        {
            string response = _httpHelper.RenderViewWithoutModel("Setting", "Index");
            // Same two-step rendering as the home page, using the settings partials for the same
            // proxy type.
            response = _httpHelper.IncludeSettingsPartials(response, _webProxy.WebPageGetGusType());
            return _httpHelper.CreateHttpResponse(response);
        }

        [RedirectToHttps]
        [WebPageAuthorization]
        [HttpGet]
        public HttpResponseMessage EnrollmentContent()
        {
            string response = _httpHelper.RenderViewWithoutModel("Enrollment", "Index");
            return _httpHelper.CreateHttpResponse(response);
        }

        [RedirectToHttps]
        [HttpGet]
        public HttpResponseMessage ErrorNotFoundContent()
        {
            string response = _httpHelper.RenderView("Shared", "_ErrorNotFound");
            return _httpHelper.CreateHttpResponse(response);
        }

        [RedirectToHttps]
        [HttpGet]
        public HttpResponseMessage ErrorNotFound()
        {
            string response = _httpHelper.RenderViewWithoutModel("Shared", "Index");
            // The not-found page is built the same way, so its partials also depend on the type
            // reported by the proxy.
            response = _httpHelper.IncludeErrorNotFoundPartials(response, _webProxy.WebPageGetGusType());
            return _httpHelper.CreateHttpResponse(response);
        }

        [HttpGet]
        public async Task<HttpResponseMessage> Certificates(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only local requests may see this page; remote ones get the same content as the
            // not-found page.
            if (!Request.IsLocal())
            {
                return ErrorNotFound();
            }

            // Once a certificate is set, the page is hidden again, so it is reachable only from
            // the local machine and only while no certificate is set.
            var isGusCertificateSet = await _mediator.SendAsync(new IsGusCertificateSetRequest(), cancellationToken);
            if (isGusCertificateSet)
            {
                return ErrorNotFound();
            }

            string response = _httpHelper.RenderView("Base", "Certificates");
            return _httpHelper.CreateHttpResponse(response);
        }
        #endregion
    }
}
