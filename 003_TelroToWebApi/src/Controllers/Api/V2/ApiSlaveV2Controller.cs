/*
 * Receives reports a slave posts about itself (products, updates, update results and alerts) and
 * forwards them to the web proxy. Each action first compares the GUS id read from the request with
 * the {id} route value and returns 403 on a mismatch. Products, updates and alerts go to the proxy
 * on an unawaited background task and get 200 at once. Update results are forwarded inline, keyed
 * by a callback id from the request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V2.Slaves.Alerts;
using TelroTo.Web.Model.Api.V2.Slaves.Products;
using TelroTo.Web.Model.Api.V2.Slaves.UpdateResults;
using TelroTo.Web.Model.Api.V2.Slaves.Updates;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;
using TelroTo.WebApi.Extensions;

namespace TelroTo.WebApi.Controllers.Api.V2
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSlaveV2Controller : ApiController 
    {
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ApiSlaveV2Controller(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiSlaveV2Controller));
            _webProxy = webProxy;
        }

        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v2/Slaves/{id}/Products")]
        [HttpPost]
        public IHttpActionResult SetSlaveProducts(string id, [FromBody] IEnumerable<Product> products)
        {
            var gusId = Request.TryGetGusId();

            // A null id from the request never equals the route value, so a request without a
            // readable GUS id also gets 403.
            if (gusId != id)
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // A missing body becomes an empty list, so the proxy never receives null products.
            products = products ?? new List<Product>();

            // This task is not awaited. The response returns before the proxy call finishes, and
            // an exception from that call never reaches this action or the caller.
            Task.Run(() => _webProxy.SetSlaveProducts(gusId, products));

            return Ok();
        }

        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v2/Slaves/{id}/Updates")]
        [HttpPost]
        public IHttpActionResult SetSlaveUpdates(string id, [FromBody] IEnumerable<Update> updates)
        {
            var gusId = Request.TryGetGusId();

            if (gusId != id)
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            updates = updates ?? new List<Update>();

            Task.Run(() => _webProxy.SetSlaveUpdates(gusId, updates));

            return Ok();
        }

        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v2/Slaves/{id}/UpdateResults")]
        [HttpPost]
        public IHttpActionResult SetSlaveUpdateResults(string id, [FromBody] IEnumerable<UpdateResult> updateResults)
        {
            var gusId = Request.TryGetGusId();

            if (gusId != id)
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            var callbackId = Request.TryGetCallbackId();

            // An empty Guid is treated as no callback id and answered with 400 before the proxy is
            // called.
            if (callbackId == Guid.Empty)
            {
                return BadRequest();
            }

            // Unlike the other three actions, this runs inline and updateResults is not defaulted.
            // A missing body reaches the proxy as null, and the response waits for the proxy to
            // finish.
            _webProxy.SetSlaveUpdateResults(callbackId, updateResults);

            return Ok();
        }

        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v2/Slaves/{id}/Alerts")]
        [HttpPost]
        public IHttpActionResult SetSlaveAlerts(string id, [FromBody] IEnumerable<Alert> alerts)
        {
            var gusId = Request.TryGetGusId();

            if (gusId != id)
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            alerts = alerts ?? new List<Alert>();

            Task.Run(() => _webProxy.SetSlaveAlerts(gusId, alerts));

            return Ok();
        }

        /// <summary>
        /// Disposes the logger created in the constructor, but only on explicit disposal and after
        /// the base controller has released its own resources.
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
