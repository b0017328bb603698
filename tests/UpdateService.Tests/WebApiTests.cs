/*
 * Builds WebApiHost's real Web API configuration by calling its non-public Configuration method
 * through reflection on a RecordingAppBuilder. Requests then run through an in-memory HttpServer
 * over that configuration. The constructor mocks the web proxy and the mediator and gives the host
 * a temporary folder for logs and gpacks, which Dispose deletes. Tests cover attribute-route
 * action selection, 401/403/200 answers by privilege, array binding from the query string, and
 * error translation. Through _startup and WebApp.Start on a free port, they also cover the OWIN
 * pipeline's static gpack files, its HTTP-to-HTTPS redirect and its 404 body. SendAsync is the
 * shared path that puts the principal and configuration on each in-memory request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Routing.Constraints;
using Microsoft.Owin.Hosting;
using Moq;
using Newtonsoft.Json.Linq;
using Owin;
using TelroTo.Business;
using TelroTo.Business.Model.Certificates;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Web.Model.Api;
using TelroTo.WebApi;
using Unity;
using Xunit;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;

namespace UpdateService.Tests
{
    /// <summary>
    /// The web API as WebApiHost sets it up (its private startup, run on a recording builder), in
    /// memory through Web API's HttpServer, and once through the OWIN host on a free 127.0.0.1 port.
    /// </summary>
    [Collection(MasterHubTests.WebApiHostCollection)]
    public class WebApiTests : IDisposable
    {
        private const string PrivilegeClaim = UpdateServiceBehavior.PrivilegeClaimType;

        /// <summary>
        /// A new GUID per instance gives each test its own folder, since xUnit builds one instance
        /// per test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "WebApiTests-" + Guid.NewGuid());
        /// <summary>
        /// A loose Moq mock, so members that are not set up return defaults; GetSettings can
        /// therefore be verified without a setup.
        /// </summary>
        private readonly Mock<IWebProxy> _webProxy = new Mock<IWebProxy>();
        private readonly WebApiHost _host;
        /// <summary>
        /// Kept so the OWIN test can run the very same startup under WebApp.Start.
        /// </summary>
        private readonly Action<IAppBuilder> _startup;
        private readonly HttpConfiguration _configuration;
        private readonly HttpServer _server;

        public WebApiTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "gpacks"));
            _webProxy.Setup(p => p.GetFirstCheckWaitTime()).Returns(3600);
            _webProxy.Setup(p => p.GetFirstEnrollWaitTime()).Returns(3600);
            // Points at the gpacks folder created above; the OWIN test writes a file there and
            // reads it back through api/SharedGpacks.
            _webProxy.Setup(p => p.GetDownloadFolder()).Returns(Path.Combine(_folder, "gpacks"));
            var mediator = new Mock<IMediator>();
            mediator.Setup(m => m.SendAsync(It.IsAny<GetEnableCertificateGenerationRequest>(), It.IsAny<CancellationToken>())).ReturnsAsync(false);
            var container = new UnityContainer();
            // Logs go under the temporary folder so that Dispose removes them too.
            container.RegisterInstance<ILogHelperFactory>(new LogHelperFactory(Path.Combine(_folder, "Logs")));
            _host = new WebApiHost(container, Mapping.Helper, _webProxy.Object, mediator.Object);

            // Configuration is non-public, so it is found by reflection. Invoking it on a recorder
            // yields the HttpConfiguration without opening a listener.
            var configuration = typeof(WebApiHost).GetMethod("Configuration", BindingFlags.Instance | BindingFlags.NonPublic);
            _startup = app => configuration.Invoke(_host, new object[] { app });
            var recorder = new RecordingAppBuilder();
            _startup(recorder);
            // Single() fails the constructor if the startup hands the builder no
            // HttpConfiguration, or more than one.
            _configuration = recorder.Arguments.OfType<HttpConfiguration>().Single();
            // Attribute routes are mapped only when the configuration is initialized. Without this
            // call the route table enumerated by EveryAttributeRouteSelectsItsOwnAction would not
            // be filled.
            _configuration.EnsureInitialized();
            _server = new HttpServer(_configuration);
        }

        public void Dispose()
        {
            // The server and host are disposed before the folder holding their logs and gpacks is
            // deleted.
            _server.Dispose();
            _host.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void EveryAttributeRouteSelectsItsOwnAction()
        {
            var failures = new List<string>();
            // Attribute routes sit in the route collection as enumerable groups of sub-routes.
            // Flattening them gives one route per template, and convention routes, which are not
            // enumerable, drop out.
            var routes = _configuration.Routes.OfType<IEnumerable<System.Web.Http.Routing.IHttpRoute>>().SelectMany(r => r).ToList();
            foreach (var route in routes)
            {
                var url = "https://localhost/" + Regex.Replace(route.RouteTemplate, @"\{\*?(\w+)\}", m => SampleValue(route.Constraints, m.Groups[1].Value));
                // An attribute route keeps its candidate actions in the "actions" data token.
                // Every action and every HTTP method it supports is tried separately.
                foreach (var action in (HttpActionDescriptor[])route.DataTokens["actions"])
                {
                    foreach (var method in action.SupportedHttpMethods)
                    {
                        try
                        {
                            // Simple parameters that the template lacks come from the query string, where action selection wants them.
                            var query = string.Join("&", action.GetParameters().Where(p => !route.RouteTemplate.Contains("{" + p.ParameterName)).Select(p => p.ParameterName + "=1"));
                            // When no parameter is missing from the template, query is empty and
                            // the URL ends in a bare "?".
                            var request = new HttpRequestMessage(method, url + "?" + query);
                            request.SetConfiguration(_configuration);
                            // Routing, controller selection and action selection run in the
                            // dispatcher's order, so a mismatch is reported against the action
                            // actually picked.
                            var routeData = _configuration.Routes.GetRouteData(request);
                            request.SetRouteData(routeData);
                            var controller = _configuration.Services.GetHttpControllerSelector().SelectController(request);
                            var context = new HttpControllerContext(_configuration, routeData, request) { ControllerDescriptor = controller };
                            var selected = _configuration.Services.GetActionSelector().SelectAction(context);
                            // Comparing controller type and action name, rather than descriptor
                            // instances, avoids a false mismatch from two descriptors of the same
                            // action.
                            if (selected.ControllerDescriptor.ControllerType != action.ControllerDescriptor.ControllerType || selected.ActionName != action.ActionName)
                            {
                                failures.Add($"{method} {url}: {selected.ControllerDescriptor.ControllerName}.{selected.ActionName} instead of {action.ControllerDescriptor.ControllerName}.{action.ActionName}");
                            }
                        }
                        catch (Exception exception)
                        {
                            // A throw from any selection step, such as no matching controller or
                            // an ambiguous action, is recorded so that the remaining routes are
                            // still tried.
                            failures.Add($"{method} {url} ({action.ControllerDescriptor.ControllerName}.{action.ActionName}): {exception.Message}");
                        }
                    }
                }
            }

            // The count guard fails the test if routes stop being found, instead of letting an
            // empty loop pass.
            Assert.True(routes.Count > 100, $"{routes.Count} attribute routes");
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        [Fact]
        public async Task PrivilegeActionsWantTheirPrivilegeClaim()
        {
            // An anonymous identity gets 401; an authenticated caller with the wrong privilege
            // gets 403; only the "Api" claim reaches the proxy, and Times.Once confirms that only
            // that request did.
            Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(HttpMethod.Get, "api/v5/settings")).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await SendAsync(HttpMethod.Get, "api/v5/settings", "Web")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await SendAsync(HttpMethod.Get, "api/v5/settings", "Api")).StatusCode);
            _webProxy.Verify(p => p.GetSettings(), Times.Once);
        }

        [Fact]
        public async Task NotificationsWantASignedInCaller()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(HttpMethod.Get, "api/v1/Notifications")).StatusCode);
            // An authenticated identity suffices here, whatever privilege it carries.
            Assert.Equal(HttpStatusCode.OK, (await SendAsync(HttpMethod.Get, "api/v1/Notifications", "Web")).StatusCode);
        }

        /// <summary>
        /// Rows: a comma-separated list; repeated keys that differ in case; an XGETQUERY header
        /// whose query replaces the URL's; and no gpackIds at all, which binds to an empty array
        /// rather than null.
        /// </summary>
        [Theory]
        [InlineData("?gpackIds=1,2", null, new[] { 1, 2 })]
        [InlineData("?gpackIds=1&GPACKIDS=2", null, new[] { 1, 2 })]
        [InlineData("?gpackIds=1", "?gpackIds=3", new[] { 3 })]
        [InlineData("", null, new int[0])]
        public async Task QueryStringBindsArraysFromTheQueryOrTheXGetQueryHeader(string query, string header, int[] gpackIds)
        {
            ProductUpdateQuery bound = null;
            _webProxy.Setup(p => p.GetUpdates(It.IsAny<ProductUpdateQuery>())).Callback<ProductUpdateQuery>(q => bound = q);
            var productId = Guid.NewGuid();

            // productIds is joined with "&" or "?" depending on whether the row already began a
            // query; the "" row gives api/v5/product-updates?productIds=<guid>.
            var response = await SendAsync(HttpMethod.Get, "api/v5/product-updates" + query + (query.Length > 0 ? "&" : "?") + "productIds=" + productId, "Api",
                request => { if (header != null) request.Headers.Add("XGETQUERY", header); });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(gpackIds, bound.GpackIds);
            // When the header is sent, its query is used in full, so the URL's productIds is
            // ignored and the bound list is empty.
            Assert.Equal(header == null ? new[] { productId } : new Guid[0], bound.ProductIds);
            // A non-numeric array element fails binding and is answered with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await SendAsync(HttpMethod.Get, "api/v5/product-updates?gpackIds=one", "Api")).StatusCode);
        }

        [Fact]
        public async Task UnhandledExceptionsBecomeInternalServerErrors()
        {
            // Both throws end as 500. A CustomException passes its own message to the caller,
            // while any other exception is answered with a generic message that hides its text.
            _webProxy.Setup(p => p.GetSession("a")).Throws(new CustomException("Master unreachable", null));
            _webProxy.Setup(p => p.GetSession("b")).Throws(new InvalidOperationException("secret detail"));

            var custom = await SendAsync(HttpMethod.Get, "Web/Enrollments/Sessions/a", "Web");
            var other = await SendAsync(HttpMethod.Get, "Web/Enrollments/Sessions/b", "Web");

            Assert.Equal(HttpStatusCode.InternalServerError, custom.StatusCode);
            Assert.Equal("Master unreachable", await custom.Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.InternalServerError, other.StatusCode);
            Assert.Equal("An error occurred.", await other.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task OwinHostServesSharedGpacksRedirectsToHttpsAndAnswersUnknownApiWith404()
        {
            // Written into the folder that the mocked GetDownloadFolder returns, which the OWIN
            // pipeline serves under api/SharedGpacks.
            File.WriteAllText(Path.Combine(_folder, "gpacks", "update.gpack"), "gpack content");
            var port = UpdateServiceTests.FreePort();
            var options = new StartOptions();
            options.Urls.Add($"http://127.0.0.1:{port}/");

            // Disposing the started app stops the listener before Dispose deletes the folder it
            // serves from.
            using (WebApp.Start(options, _startup))
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri($"http://127.0.0.1:{port}/") })
            {
                var file = await client.GetAsync("api/SharedGpacks/update.gpack");
                Assert.Equal("gpack content", await file.Content.ReadAsStringAsync());
                Assert.Equal("SAMEORIGIN", file.Headers.GetValues("X-Frame-Options").Single());
                // Requesting the folder itself returns a listing that names the file.
                Assert.Contains("update.gpack", await client.GetStringAsync("api/SharedGpacks/"));

                var redirect = await client.GetAsync("api/v5/settings?x=1");
                Assert.Equal(HttpStatusCode.Found, redirect.StatusCode);
                Assert.Equal($"https://127.0.0.1:{GlobalConstants.GetHttpsWebApiPort()}/api/v5/settings?x=1", redirect.Headers.Location.ToString());

                // Unlike the settings GET, this unknown API POST is answered directly with 404 and
                // a JSON body whose Code is also 404.
                var unknown = await client.PostAsync("api/v9/nothing", new StringContent(string.Empty));
                Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
                Assert.Equal(404, JObject.Parse(await unknown.Content.ReadAsStringAsync())["Code"].Value<int>());
            }
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, string privilege = null, Action<HttpRequestMessage> prepare = null)
        {
            var request = new HttpRequestMessage(method, "https://localhost/" + path);
            // With a null privilege the identity has no authentication type and so is anonymous.
            // Any other value gives an authenticated Bearer identity holding that one privilege
            // claim.
            var identity = privilege == null ? new ClaimsIdentity() : new ClaimsIdentity(new[] { new Claim(PrivilegeClaim, privilege) }, "Bearer");
            // The request context is filled here because no OWIN host fills it in for in-memory
            // requests.
            request.SetRequestContext(new HttpRequestContext { Principal = new ClaimsPrincipal(identity), Configuration = _configuration, IsLocal = true });
            // prepare runs last so it can add headers, as the XGETQUERY rows do.
            prepare?.Invoke(request);
            // false keeps the shared _server alive when the invoker is disposed; the class's
            // Dispose owns the server.
            using (var invoker = new HttpMessageInvoker(_server, false))
            {
                return await invoker.SendAsync(request, CancellationToken.None);
            }
        }

        private static string SampleValue(IDictionary<string, object> constraints, string name)
        {
            // TryGetValue leaves constraint null for an unconstrained placeholder, which then
            // falls through to "x7".
            constraints.TryGetValue(name, out var constraint);
            return constraint is RegexRouteConstraint ? "v5" : constraint is GuidRouteConstraint ? Guid.NewGuid().ToString() : constraint is IntRouteConstraint ? "7" : "x7";
        }

        /// <summary>Keeps what the startup hands to the builder (the Web API configuration among it).</summary>
        private sealed class RecordingAppBuilder : IAppBuilder
        {
            /// <summary>
            /// An unstarted HttpListener is stored under its type's full name, the key the OWIN
            /// HttpListener host uses, so startup code that looks it up finds one.
            /// </summary>
            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object> { { typeof(HttpListener).FullName, new HttpListener() } };

            public List<object> Arguments { get; } = new List<object>();

            /// <summary>
            /// Records the extra arguments of each middleware, dropping the middleware itself, and
            /// returns this so chained Use calls keep recording.
            /// </summary>
            public IAppBuilder Use(object middleware, params object[] args)
            {
                Arguments.AddRange(args);
                return this;
            }
        }
    }
}
