/*
 * Exposes the product catalogue on the v5 API through two GETs that both delegate to the injected
 * web proxy. One binds a ProductQuery from the query string with a custom model binder and returns
 * the proxy's collection unchanged. The other fetches one product by GUID and maps a missing
 * product to 404. Failures in either action are logged with the query or the ID attached and
 * turned into a 500.
 */
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;
using TelroTo.WebApi.ModelBinders;
using Swagger.Net.Annotations;
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Http;
using System.Web.Http.ModelBinding;

namespace TelroTo.WebApi.Controllers.Api
{
    /// <summary>
    /// Only the literal version v5 satisfies the prefix constraint.
    /// </summary>
    [RoutePrefix("api/{version:regex(^(v5)$)}")]
    public class ApiProductController : BaseController
    {
        private readonly IWebProxy _webProxy;

        public ApiProductController(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
            : base(logHelperFactory)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Gets all downloadable software.
        /// </summary>
        /// <param name="query">The query containing search criteria when searching for products.</param>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(IEnumerable<Product>))]
        [RedirectToHttps]
        [Route("products"), HttpGet, PrivilegeAuthorization("Api")]
        public IHttpActionResult Get([ModelBinder(typeof(QueryStringModelBinder))] ProductQuery query)
        {
            try
            {
                // The list is not checked for null or emptiness, so whatever the proxy returns,
                // including an empty collection, goes out as 200.
                var downloadableProducts = _webProxy.GetProducts(query);

                return Ok(downloadableProducts);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while getting products", query);

                return InternalServerError();
            }
        }

        /// <summary>
        /// Gets the downloadable software from the ID passed in.
        /// </summary>
        /// <param name="id">The identifier of the product.</param>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(Product))]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [RedirectToHttps]
        [Route("products/{id:guid}"), HttpGet, PrivilegeAuthorization("Api")]
        public IHttpActionResult Get([FromUri] Guid id)
        {
            // The empty GUID passes the guid route constraint, so it is rejected here with 404
            // before any proxy call.
            if (id == Guid.Empty)
            {
                return NotFound();
            }

            try
            {
                var downloadableProduct = _webProxy.GetProduct(id);

                if (downloadableProduct == null)
                {
                    return NotFound();
                }

                return Ok(downloadableProduct);
            }
            catch (Exception e)
            {
                // The ID is passed to the logger inside an anonymous object with an Id property,
                // just as the list action passes its query.
                LogError(e, "An error occured while getting product", new { Id = id });

                return InternalServerError();
            }
        }
    }
}
