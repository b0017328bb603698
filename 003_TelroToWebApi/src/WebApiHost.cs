/*
 * Builds and runs a self-hosted OWIN server on an HTTP and an HTTPS port. Its pipeline layers
 * OAuth bearer and client-certificate authentication, custom middleware, static and download file
 * serving, SignalR, and Web API with its own Unity container. The constructor starts two one-shot
 * timers, and each callback reschedules itself at a random interval to run an online check or an
 * auto-enrollment through the web proxy. StartHost opens the listener, and the Configuration
 * callback also finds or generates a certificate and binds it to the HTTPS port. Dispose stops the
 * server, logger and timers and unbinds the certificate.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Dependencies;
using System.Web.Http.Filters;
using Lantedor.Net.Http;
using TelroTo.Business.Model.Certificates;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Authentication;
using TelroTo.WebApi.Authentication.ClientCertificate;
using TelroTo.WebApi.Handlers;
using TelroTo.WebApi.Middleware;
using TelroTo.WebApi.Helpers;
using TelroTo.WebApi.SignalR;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin;
using Microsoft.Owin.Hosting;
using Microsoft.Owin.Security.OAuth;
using Microsoft.Owin.StaticFiles;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Owin;

namespace TelroTo.WebApi
{
    public class WebApiHost : IDisposable
    {
        #region  Fields

        /// <summary>
        /// Hour window for rescheduling the online check: each later run starts 17 to just under 22
        /// hours after the previous one finished.
        /// </summary>
        private const int AutoOnlineCheckMinHours = 17;
        private const int AutoOnlineCheckMaxHours = 22;
        /// <summary>
        /// Hour window for rescheduling auto-enrollment: 1 to just under 2 hours after each run.
        /// </summary>
        private const int AutoEnrollMinHours = 1;
        private const int AutoEnrollMaxHours = 2;
        /// <summary>
        /// One shared instance that both timer callbacks draw from through GetRandomDelay.
        /// </summary>
        private static readonly Random RandomNumber = new Random();
        /// <summary>
        /// Each timer stays null if its Configure method throws; Dispose handles that with the
        /// null-conditional call.
        /// </summary>
        private ITimerHelper _autoOnlineCheck;
        private ITimerHelper _autoEnroll;
        private readonly IUnityContainer _container;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly IWebProxy _webProxy;
        /// <summary>
        /// Handle returned by WebApp.Start; it is null until StartHost runs, and disposing it stops
        /// the listener.
        /// </summary>
        private IDisposable _apiHost;
        private readonly IMediator _mediator;
        #endregion

        #region Ctor

        public WebApiHost(IUnityContainer container, IMappingHelper mappingHelper, IWebProxy webProxy, IMediator mediator)
        {
            _container = container;
            _mappingHelper = mappingHelper;
            _webProxy = webProxy;
            _mediator = mediator;
            _logHelperFactory = _container.Resolve<ILogHelperFactory>();
            _logger = _logHelperFactory.CreateLoggerHelper("WebApiHost");

            // Timers are started here rather than in StartHost, so the first check and enrollment
            // are scheduled as soon as the object exists.
            ConfigureTimers();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// One-shot timer callback that blocks on the proxy's online check. An exception from
        /// Result (faults arrive wrapped in AggregateException) counts as failure, and any failure
        /// logs a warning. The timer is then rearmed for one more run.
        /// </summary>
        private void OnAutoOnlineCheckTimerElapsed(object state)
        {
            var autoOnlineCheckTask = _webProxy.AutoOnlineCheck();
            bool succeeded;
            try
            {
                succeeded = autoOnlineCheckTask.Result;
            }
            catch (Exception)
            {
                succeeded = false;
            }
            if (!succeeded || autoOnlineCheckTask.IsFaulted)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_ERROR_AUTO_ONLINE_CHECK);
            }
            var delay = GetRandomDelay(AutoOnlineCheckMinHours, AutoOnlineCheckMaxHours);
            // A period of -1 (same as Timeout.Infinite) means no repeat; the next run is scheduled
            // only here, after this one has completed.
            _autoOnlineCheck.Change(delay, -1);
        }

        /// <summary>
        /// Same pattern as the online check: an exception from AutoEnroll is logged, and the timer
        /// is then rearmed for 1 to 2 hours later.
        /// </summary>
        private void OnAutoEnrollElapsed(object state)
        {
            try
            {
                _webProxy.AutoEnroll();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_ERROR_AUTO_ENROLL);
            }
            var delay = GetRandomDelay(AutoEnrollMinHours, AutoEnrollMaxHours);
            _autoEnroll.Change(delay, -1);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the listener first, then the logger and timers, and finally unbinds the HTTPS
        /// certificate. The host and timers are null-checked because StartHost may not have run or
        /// a timer may not have been created.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _apiHost?.Dispose();
                _logger?.Dispose();
                _autoEnroll?.Dispose();
                _autoOnlineCheck?.Dispose();
                SafeUnbindCertificate();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// WebApp.Start invokes Configuration to build the pipeline, so certificate binding and
        /// SignalR and Web API setup all happen inside this call.
        /// </summary>
        public void StartHost()
        {
            int apiPort = GlobalConstants.GetWebApiPort();
            var startOptions = GetStartOptions();
            startOptions.Port = apiPort;
            _apiHost = WebApp.Start(startOptions, Configuration);
        }

        /// <summary>
        /// Returns milliseconds in [minHours, maxHours), with the lower bound inclusive and the
        /// upper exclusive; for example, 17 and 22 give a value from 61,200,000 to 79,199,999.
        /// Inputs must stay at or below 596 hours to fit in int, and Random.Next throws if min
        /// exceeds max.
        /// </summary>
        internal static int GetRandomDelay(int minHours, int maxHours)
        {
            const int OneHourInMilliseconds = 3600000;

            int minMilliseconds = minHours * OneHourInMilliseconds;
            int maxMilliseconds = maxHours * OneHourInMilliseconds;
            return RandomNumber.Next(minMilliseconds, maxMilliseconds);
        }

        #endregion

        #region Preparing

        private void ConfigureTimers()
        {
            ConfigureAutoOnlineCheckTimer();
            ConfigureAutoEnrollTimer();
        }

        /// <summary>
        /// Asks the proxy how many seconds to wait before the first check and creates a one-shot
        /// timer for it. If anything throws, no timer is created and no check is ever scheduled.
        /// </summary>
        private void ConfigureAutoOnlineCheckTimer()
        {
            try
            {
                var wait = _webProxy.GetFirstCheckWaitTime();
                // Converts seconds to milliseconds within int range. 2147483 is the largest value
                // whose product fits (2,147,483,000), so anything larger is capped at
                // int.MaxValue, about 24.8 days.
                int dueTime = wait > 2147483 ? int.MaxValue : wait * 1000;
                _logger.TraceInformation(string.Format(CommonResources.STE_LOG_FIRST_CHECK_FOR_UPDATE_SCHEDULED, TimeSpan.FromMilliseconds(dueTime).TotalSeconds));
                _autoOnlineCheck = new TimerHelper(OnAutoOnlineCheckTimerElapsed, null, dueTime, Timeout.Infinite);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors ConfigureAutoOnlineCheckTimer for the first auto-enrollment, using the proxy's
        /// enroll wait time and the same seconds-to-milliseconds cap.
        /// </summary>
        private void ConfigureAutoEnrollTimer()
        {
            try
            {
                var wait = _webProxy.GetFirstEnrollWaitTime();
                int dueTime = wait > 2147483 ? int.MaxValue : wait * 1000;
                _logger.TraceInformation(string.Format(CommonResources.STE_LOG_FIRST_ENROLL_SCHEDULED, TimeSpan.FromMilliseconds(dueTime).TotalSeconds));
                _autoEnroll = new TimerHelper(OnAutoEnrollElapsed, null, dueTime, Timeout.Infinite);
            }
            catch
            {
            }
        }

        /// <summary>
        /// OWIN startup callback passed to WebApp.Start, where middleware runs in registration
        /// order. The OAuth token endpoint, bearer tokens and client certificates sit ahead of
        /// PeerAccessMiddleware and SecureRequestMiddleware, which precede file serving. Web API
        /// comes last and receives whatever earlier components did not answer.
        /// </summary>
        private void Configuration(IAppBuilder appBuilder)
        {
            ConfigurePasswordAuthentication(appBuilder);

            ConfigureClientCertificateAuthenticationOptions(appBuilder);

            appBuilder.Use<PeerAccessMiddleware>(_webProxy);

            appBuilder.Use<SecureRequestMiddleware>(_logHelperFactory);

            ConfigureStaticFiles(appBuilder);
            ConfigureDownloadFolder(appBuilder);
            ConfigureHttpListener(appBuilder);
            // These two take no builder: they bind a certificate on the machine and set
            // process-wide ServicePointManager values during startup.
            ConfigureHttps();
            ConfigureServicePointManager();
            ConfigureWebApi(appBuilder);
        }

        /// <summary>
        /// Client-certificate authentication applies only to the secured API path and the SignalR
        /// path listed in Paths.
        /// </summary>
        private void ConfigureClientCertificateAuthenticationOptions(IAppBuilder appBuilder)
        {
            var options = new ClientCertificateAuthenticationOptions { Paths = new string[] { ClientCertificateSecuredRoutes.SecuredApiUri, ClientCertificateSecuredRoutes.SignalRUri } };
            appBuilder.UseClientCertificateAuthentication(options, _logHelperFactory, _webProxy);
        }

        /// <summary>
        /// Gets the HttpListener that the OWIN listener server stores in the builder properties
        /// under its full type name. Setting it to Anonymous keeps the listener from challenging
        /// for credentials, leaving authentication to the middleware.
        /// </summary>
        private void ConfigureHttpListener(IAppBuilder appBuilder)
        {
            ((HttpListener)appBuilder.Properties[typeof(HttpListener).FullName]).AuthenticationSchemes = AuthenticationSchemes.Anonymous;
        }

        /// <summary>
        /// These settings are static on ServicePointManager and apply to outgoing connections made
        /// anywhere in the process, not only to this host.
        /// </summary>
        private void ConfigureServicePointManager()
        {
            // Configuring the ServicePointManager to accept all certificates
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => { return true; };

            // Configuring the supported security protocols
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Connections Per Server = 1500
            // This is to be able to support the maximum of ~1500 concurrent connections at the same time
            // https://msdn.microsoft.com/en-us/library/system.net.servicepointmanager.defaultconnectionlimit(v=vs.110).aspx
            ServicePointManager.DefaultConnectionLimit = 1500;
        }

        /// <summary>
        /// Finds or creates the HTTPS certificate and binds it to all addresses. It first unbinds
        /// any earlier binding, then uses the certificate whose thumbprint the proxy has stored, if
        /// that certificate can be found. Otherwise, unless the mediator reports generation
        /// disabled, it generates one, stores its thumbprint and raises a state update through the
        /// proxy before binding. Each early return leaves HTTPS without a bound certificate.
        /// </summary>
        private void ConfigureHttps(bool retrying = false)
        {
            SafeUnbindCertificate();
            X509Certificate2 certificate = null;
            if (!string.IsNullOrWhiteSpace(_webProxy.GetGusCertificateThumbprint()))
            {
                var retrievedCertificate = GusCertificateHelper.TryGetGusCertificate(_webProxy.GetGusCertificateThumbprint());
                if (retrievedCertificate != null)
                {
                    certificate = retrievedCertificate;
                }
            }

            if (certificate == null)
            {
                try
                {
                    var request = new GetEnableCertificateGenerationRequest();
                    // Blocks on the mediator; if this query throws, the catch below only logs, so
                    // execution falls through and a certificate is generated.
                    bool enableCertificateGeneration = _mediator.SendAsync(request).Result;
                    if (!enableCertificateGeneration)
                    {
                        _logger.TraceInformation("EnableCertificateGeneration=false. A self-signed certificate will not be generated.");
                        return;
                    }
                }
                catch
                {
                    _logger.TraceInformation("Failed to retrieve EnableCertificateGeneration value. Defaulting to EnableCertificateGeneration=true");
                }
                _logger.TraceInformation(CommonResources.STE_LOG_CERTIFICATE_NOT_FOUND_GENERATING_NEW_CERTIFICATE);
                certificate = GusCertificateHelper.GenerateGusCertificate(true);
                if (certificate == null)
                {
                    _logger.TraceError(CommonResources.STE_LOG_CERTIFICATE_WAS_NOT_GENERATED);
                    return;
                }
                // If the thumbprint cannot be stored, the generated certificate is not bound and
                // the method returns.
                if (TrySaveCertificateThumbprint(certificate.Thumbprint) == false)
                {
                    return;
                }
                _logger.TraceInformation(CommonResources.STE_LOG_CERTIFICATE_WAS_GENERATED);
                _logger.TraceInformation(CommonResources.STE_LOG_ATTEMPTING_TO_UPDATE_CERTIFICATE_ON_MAIN);
                //Raise an gus state to sync the thumbprint with the main
                _webProxy.RaiseGusState();
            }

            try
            {
                //Bind the Gus Certificate to the HTTPS port
                SslHelper.BindCertificate("0.0.0.0", GlobalConstants.GetHttpsWebApiPort(), certificate.GetCertHash(), StoreName.My);
                _logger.TraceInformation(CommonResources.STE_LOG_CERTIFICATIE_WAS_BINDED_ON_HTTPS_PORT);
            }
            catch (Win32Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS_MISSING_USER);
                if (retrying == false)
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_CERTIFICATE_BINDING_RETRY);
                    if (this.TrySaveCertificateThumbprint(null))
                    {
                        this.ConfigureHttps(retrying: true);
                    }
                    else
                    {
                        _logger.TraceError(CommonResources.STE_LOG_CERTIFICATE_COULD_NOT_BE_DELETED);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS);
            }
        }

        /// <summary>
        /// Stores the thumbprint through the proxy, or clears it when given null. A failure is
        /// logged at information level and reported as false instead of being thrown.
        /// </summary>
        private bool TrySaveCertificateThumbprint(string certificateThumbprint)
        {
            try
            {
                _webProxy.SaveGusCertificateThumbprint(certificateThumbprint);
            }
            catch (Exception exception)
            {
                _logger.TraceInformation(exception, CommonResources.STE_LOG_CERTIFICATE_COULD_NOT_BE_UPDATED);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Registers a /Token endpoint served by ApplicationOAuthServerProvider that issues tokens
        /// valid for 10 days and rejects requests not made over HTTPS. Bearer authentication then
        /// reads those tokens on later requests.
        /// </summary>
        private void ConfigurePasswordAuthentication(IAppBuilder appBuilder)
        {
            var oAuthServerOptions = new OAuthAuthorizationServerOptions
            {
                TokenEndpointPath = new PathString("/Token"),
                Provider = new ApplicationOAuthServerProvider(_webProxy, _logHelperFactory),
                AccessTokenExpireTimeSpan = TimeSpan.FromDays(10),
                AllowInsecureHttp = false
            };

            // OAuth 2.0 Bearer Access Token Generation
            appBuilder.UseOAuthAuthorizationServer(oAuthServerOptions);

            // Activates the authentication token for the incoming request
            appBuilder.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions());
        }

        /// <summary>
        /// Each call serves files under its own request path and is registered ahead of Web API, so
        /// a matching file is returned without reaching the routes.
        /// </summary>
        private void ConfigureStaticFiles(IAppBuilder appBuilder)
        {
            appBuilder.UseStaticFiles("/Scripts");
            appBuilder.UseStaticFiles("/Content");
            appBuilder.UseStaticFiles("/Views");
        }

        /// <summary>
        /// Serves the proxy's download folder under /api/SharedGpacks with directory listing.
        /// Because this precedes Web API, existing files and folders there are answered before the
        /// api/{*url} error route. Directory.CreateDirectory also creates any missing parent
        /// folders.
        /// </summary>
        private void ConfigureDownloadFolder(IAppBuilder appBuilder)
        {
            string folder = _webProxy.GetDownloadFolder();
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var options = new FileServerOptions
            {
                RequestPath = new PathString("/api/SharedGpacks"),
                FileSystem = new Microsoft.Owin.FileSystems.PhysicalFileSystem(folder)
                {
                },
                EnableDirectoryBrowsing = true,
            };
            // Without this, files whose extension has no known content type would not be served.
            options.StaticFileOptions.ServeUnknownFileTypes = true;
            appBuilder.UseFileServer(options);
        }

        /// <summary>
        /// Web API gets a separate Unity container holding only the host's shared services.
        /// ConfigureSignalR is called before UseWebApi, so the SignalR path is mapped ahead of Web
        /// API's catch-all routes.
        /// </summary>
        private void ConfigureWebApi(IAppBuilder appBuilder)
        {
            var httpConfig = new HttpConfiguration();
            var webContainer = new UnityContainer();
            SwaggerConfig.Configure(httpConfig);
            ConfigureDependencyResolver(httpConfig, webContainer);
            ConfigureMessageHandlers(httpConfig);
            ConfigureFilters(httpConfig);
            ConfigureSignalR(appBuilder);
            ConfigureRoutes(httpConfig);
            appBuilder.UseWebApi(httpConfig);
        }

        private void ConfigureSignalR(IAppBuilder appBuilder)
        {
            // GlobalHost settings are static and apply to SignalR process-wide; hubs are resolved
            // from the outer container, not the Web API one.
            GlobalHost.Configuration.DisconnectTimeout = TimeSpan.FromSeconds(60);
            GlobalHost.DependencyResolver = new SignalRDependencyResolver(this._container);
            appBuilder.MapSignalR();
        }

        /// <summary>
        /// The proxy, logger factory and mapping helper registrations return the host's own
        /// instances. Mediator instead gets a new instance built on the outer container, and
        /// HierarchicalLifetimeManager keeps one instance per container or child container.
        /// </summary>
        private void ConfigureDependencyResolver(HttpConfiguration httpConfig, IUnityContainer webContainer)
        {
            webContainer.RegisterType<IWebProxy>(new HierarchicalLifetimeManager(), new InjectionFactory(i => _webProxy));
            webContainer.RegisterType<ILogHelperFactory>(new HierarchicalLifetimeManager(), new InjectionFactory(i => _logHelperFactory));
            webContainer.RegisterType<IMappingHelper>(new HierarchicalLifetimeManager(), new InjectionFactory(i => _mappingHelper));
            webContainer.RegisterType<IMediator>(new HierarchicalLifetimeManager(), new InjectionFactory(i => new Mediator(this._container)));
            httpConfig.DependencyResolver = new UnityResolver(webContainer);
        }

        private void ConfigureFilters(HttpConfiguration httpConfig)
        {
            httpConfig.Filters.Add(new ExceptionHandlerFilterAttribute(_logHelperFactory));
        }

        /// <summary>
        /// Requests pass through these handlers in the order added, and responses pass back in
        /// reverse.
        /// </summary>
        private void ConfigureMessageHandlers(HttpConfiguration httpConfig)
        {
            httpConfig.MessageHandlers.Add(new RequestForwardingHandler(_logHelperFactory, _webProxy));
            httpConfig.MessageHandlers.Add(new LocalMachineHandler(_webProxy));
            httpConfig.MessageHandlers.Add(new SecurityCenterAuthenticationHandler(_webProxy));
        }

        /// <summary>
        /// Conventional routes are tried in registration order, so the catch-alls must stay last.
        /// For example, /settings maps to WebPage.Index, an unmatched /api/x to
        /// WebApi.ErrorNotFound, and any other unmatched path such as /foo to
        /// WebPage.ErrorNotFound.
        /// </summary>
        private void ConfigureRoutes(HttpConfiguration httpConfig)
        {
            httpConfig.Routes.MapHttpRoute(name: "Page", routeTemplate: "setting/{action}", defaults: new { controller = "WebPage" });

            httpConfig.Routes.MapHttpRoute(name: "Page - Default", routeTemplate: "settings", defaults: new { controller = "WebPage", action = "Index" });
            httpConfig.Routes.MapHttpRoute(name: "Default", routeTemplate: "", defaults: new { controller = "WebPage", action = "Index" });

            httpConfig.Routes.MapHttpRoute(name: "Default - Main - Login", routeTemplate: "Login", defaults: new { controller = "WebPage", action = "Login" });
            httpConfig.Routes.MapHttpRoute(name: "Default - Main - HomeContent", routeTemplate: "HomeContent", defaults: new { controller = "WebPage", action = "HomeContent" });
            httpConfig.Routes.MapHttpRoute(name: "Default - Main - EnrollmentContent", routeTemplate: "EnrollmentContent", defaults: new { controller = "WebPage", action = "EnrollmentContent" });
            httpConfig.Routes.MapHttpRoute(name: "Default - Main - SettingContent", routeTemplate: "SettingContent", defaults: new { controller = "WebPage", action = "SettingContent" });
            httpConfig.Routes.MapHttpRoute(name: "Default - Main - ErrorNotFoundContent", routeTemplate: "ErrorNotFoundContent", defaults: new { controller = "WebPage", action = "ErrorNotFoundContent" });


            httpConfig.Routes.MapHttpRoute(name: "Page - Certificates", routeTemplate: "Certificates", defaults: new { controller = "WebPage", action = "Certificates" });

            httpConfig.MapHttpAttributeRoutes();

            // api/{*url} must precede {*url}; otherwise unmatched API calls would reach the web
            // page 404 action instead of the API one.
            httpConfig.Routes.MapHttpRoute(name: "Web Api - Error 404", routeTemplate: "api/{*url}", defaults: new { controller = "WebApi", action = "ErrorNotFound" });
            httpConfig.Routes.MapHttpRoute(name: "Error404", routeTemplate: "{*url}", defaults: new { controller = "WebPage", action = "ErrorNotFound" });
        }

        #endregion

        private StartOptions GetStartOptions()
        {
            var startOptions = new StartOptions();
            SetStartOptions(startOptions, GlobalConstants.GetWebApiPort(), "http");
            SetStartOptions(startOptions, GlobalConstants.GetHttpsWebApiPort(), "https");
            return startOptions;
        }

        private void SetStartOptions(StartOptions options, int apiPort, string protocol)
        {
            options.Urls.Add($"{protocol}://*:{apiPort}");
        }

        /// <summary>
        /// Asks the mediator to remove the HTTPS certificate binding and blocks until it finishes.
        /// Failures are logged rather than thrown, which lets it run before every bind and during
        /// Dispose.
        /// </summary>
        private void SafeUnbindCertificate()
        {
            try
            {
                UnbindCertificateRequest request = new UnbindCertificateRequest();
                _mediator.SendAsync(request).Wait();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Unable to unbind certificate from HTTPS port");
            }
        }
    }
}
