/*
 * Hosts the update service from one settings file. Main checks that the file exists. From the
 * default application domain it then starts a second domain whose configuration file is that
 * settings file and runs this same assembly there, so the second Main call takes the Run branch.
 * Run reads the options, prunes old logs, builds the Unity container, starts the Web API host and
 * then blocks on the Stopped event. Ctrl+C and the end of standard input both set that event,
 * which lets Run dispose the host and return, and the service domain's result becomes the
 * process's exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AutoMapper;
using TelroTo.Business;
using TelroTo.Business.Authentication;
using TelroTo.Business.Configuration;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.RequestHandlers;
using TelroTo.Business.SignalRProxy;
using TelroTo.Business.Storage;
using TelroTo.Common;
using TelroTo.Common.Configuration;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Core;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;
using TelroTo.Web.Proxy;
using TelroTo.WebApi;
using TelroTo.WebApi.SignalR;
using Unity;
using Unity.Resolution;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;

namespace TelroTo.Service
{
    /// <summary>
    /// Starts the update service: mono TelroTo.Service.exe [settings file]. It runs until Ctrl+C or
    /// the end of its standard input.
    /// </summary>
    public static class Program
    {
        private const string DefaultSettingsFile = "TelroTo.Service.settings.config";

        /// <summary>
        /// Static, so each application domain has its own copy. Run waits on the copy in the
        /// service domain, which is why the Ctrl+C handler sets it through DoCallBack instead of
        /// calling Stop directly.
        /// </summary>
        private static readonly ManualResetEventSlim Stopped = new ManualResetEventSlim();

        public static int Main(string[] args)
        {
            // A relative argument resolves against the current directory; without an argument the
            // file is looked for next to the executable.
            var settingsFile = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultSettingsFile));
            if (!File.Exists(settingsFile))
            {
                Console.Error.WriteLine($"No settings file {settingsFile}.");
                return 1;
            }

            // True on the second entry, made by ExecuteAssembly below; this check is what keeps
            // each run from creating yet another domain.
            if (!AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                Run(settingsFile);
                return 0;
            }

            // The service runs in a domain whose configuration is the settings file, where every
            // part reads its appSettings (the ports, the log level...).
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = settingsFile };
            var serviceDomain = AppDomain.CreateDomain("TelroTo.Service", null, setup);
            Console.CancelKeyPress += (sender, e) =>
            {
                // Cancelling keeps the process alive so Run can dispose the host and log its stop
                // before Main returns.
                e.Cancel = true;
                serviceDomain.DoCallBack(Stop);
            };
            // Blocks until Main returns inside the service domain and passes on its result, 0
            // after a normal stop.
            return serviceDomain.ExecuteAssembly(typeof(Program).Assembly.Location, new[] { settingsFile });
        }

        private static void Stop()
        {
            Stopped.Set();
        }

        private static void Run(string settingsFile)
        {
            // The log goes to the console too.
            Trace.Listeners.Add(new ConsoleTraceListener());
            var settings = new SettingsStore(ReadOptions(Path.GetDirectoryName(settingsFile)));
            var logSettings = settings.GetLogSettings();
            DeleteExpiredLogs(logSettings);
            // An empty prefix is passed on as null.
            var logHelperFactory = new LogHelperFactory(logSettings.LogPath, string.IsNullOrEmpty(logSettings.Prefix) ? null : logSettings.Prefix);
            var container = BuildContainer(settings, logHelperFactory);

            // Both are disposed once the wait below ends, the host before the logger.
            using (var logger = logHelperFactory.CreateLoggerHelper(nameof(Program)))
            using (var host = new WebApiHost(container, container.Resolve<IMappingHelper>(), container.Resolve<IWebProxy>(), container.Resolve<IMediator>()))
            {
                host.StartHost();
                logger.TraceInformation($"Listening on http://*:{GlobalConstants.GetWebApiPort()}/ and https://*:{GlobalConstants.GetHttpsWebApiPort()}/ (settings {settingsFile}).");
                // Blank lines are ignored; only the end of input (ReadLine returning null) stops
                // the service. The thread is a background one, so it does not keep the process
                // alive once Run returns.
                new Thread(() =>
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }

                    Stop();
                }) { IsBackground = true }.Start();
                Stopped.Wait();
                logger.TraceInformation("Stopping.");
            }
        }

        /// <summary>
        /// The appSettings of the settings file; folders relative to it.
        /// </summary>
        private static UpdateServiceOptions ReadOptions(string baseFolder)
        {
            // A relative value or fallback resolves against the settings file's folder, and an
            // absolute one stays as it is: with the settings in /srv/tt and no DataFolder key,
            // DataFolder is /srv/tt/data.
            string Folder(string key, string fallback) => Path.GetFullPath(Path.Combine(baseFolder, ServiceSettings.GetString(key) ?? fallback));
            // A missing key gives a null address; a value that is not an absolute URI makes the
            // Uri constructor throw.
            Uri Address(string key) => ServiceSettings.GetString(key) == null ? null : new Uri(ServiceSettings.GetString(key));

            var options = new UpdateServiceOptions { DataFolder = Folder("DataFolder", "data"), MasterAddress = ServiceSettings.GetString("MasterAddress") };
            // These fallbacks build on the resolved DataFolder, which is absolute, so Folder keeps
            // them unchanged: DownloadFolder defaults to /srv/tt/data/gpacks and LogFolder to
            // /srv/tt/data/Logs.
            options.DownloadFolder = Folder("DownloadFolder", Path.Combine(options.DataFolder, "gpacks"));
            options.LogFolder = Folder("LogPath", Path.Combine(options.DataFolder, "Logs"));
            options.OnlineServiceAddress = Address("OnlineServiceAddress");
            options.DownloadCentreAddress = Address("DownloadCentreAddress");
            options.SecurityCenterSystemId = ServiceSettings.GetString("SecurityCenterSystemId");
            options.DebugApiKey = ServiceSettings.GetString("DebugApiKey");
            // Each integer setting passes the value the options already hold as the fallback for
            // GetInt.
            options.FirstCheckWaitTime = ServiceSettings.GetInt("FirstCheckWaitTime", options.FirstCheckWaitTime);
            options.FirstEnrollWaitTime = ServiceSettings.GetInt("FirstEnrollWaitTime", options.FirstEnrollWaitTime);
            options.MaxRequestForwards = ServiceSettings.GetInt("MaxRequestForwards", options.MaxRequestForwards);
            // Only a value that bool.TryParse reads as false turns generation off: a missing key,
            // "true" or unreadable text such as "no" all give true, while "False" gives false.
            options.EnableCertificateGeneration = !bool.TryParse(ServiceSettings.GetString("EnableCertificateGeneration"), out var enabled) || enabled;
            return options;
        }

        /// <summary>
        /// The log files older than the retention period of the log settings.
        /// </summary>
        private static void DeleteExpiredLogs(Business.Model.LogSettings logSettings)
        {
            var folder = new DirectoryInfo(logSettings.LogPath);
            // A missing folder deletes nothing; only *.log files directly in the folder are
            // checked, not those in subfolders.
            foreach (var file in folder.Exists ? folder.GetFiles("*.log") : new FileInfo[0])
            {
                // RetentionPeriod counts days: with 30, a file last written 31 days ago is deleted
                // and one written 29 days ago stays.
                if (file.LastWriteTimeUtc < DateTime.UtcNow.AddDays(-logSettings.RetentionPeriod))
                {
                    file.Delete();
                }
            }
        }

        private static IUnityContainer BuildContainer(SettingsStore settings, ILogHelperFactory logHelperFactory)
        {
            var options = settings.Options;
            var gusId = settings.Read(stored => stored.GusId);
            var webProxy = settings.Read(stored => stored.WebProxy);
            var masterAddress = settings.GetMasterAddress();
            var masterBaseAddress = string.IsNullOrWhiteSpace(masterAddress) ? null : new Uri($"https://{masterAddress}:{GlobalConstants.GetHttpsWebApiPort()}/");
            // A slave that uses its main update service as proxy sends its online calls there, which
            // forwards them (RequestForwardingHandler).
            var onlineProxyAddress = settings.GetGusType() == GusType.Slave && settings.Read(stored => stored.UseMainAsProxy) ? masterBaseAddress : null;

            var container = new UnityContainer();
            container.RegisterInstance(logHelperFactory);
            // One helper holds the AutoMapper profiles of the web proxy, online proxy, SignalR
            // proxy and Web API layers.
            container.RegisterInstance<IMappingHelper>(new MappingHelper(new Profile[]
            {
                new WebProxyAutoMapperProfile(),
                new OnlineServiceProxy.Models.OnlineProxyAutoMapperProfile(),
                new SignalRProxyAutoMapperProfile(),
                new WebApiAutoMapperProfile()
            }));
            container.RegisterInstance(settings);
            // Both stores receive the same DataStore object that the settings store uses.
            container.RegisterInstance(new PasswordStore(settings.DataStore));
            container.RegisterInstance(new UpdateStore(settings.DataStore));
            container.RegisterType<IMediator, Mediator>();
            container.RegisterRequestHandlers();
            container.RegisterType<IRegistryManager, RegistryManager>();

            // The update, authentication and network services call OnlineServiceAddress, while the
            // blob service calls DownloadCentreAddress. All four get the same proxy base address
            // and web proxy read above.
            container.RegisterInstance(new UpdateWebServiceOptions { BaseAddress = options.OnlineServiceAddress, ProxyBaseAddress = onlineProxyAddress, WebProxy = webProxy });
            container.RegisterInstance(new AuthenticationServiceOptions { BaseAddress = options.OnlineServiceAddress, ProxyBaseAddress = onlineProxyAddress, WebProxy = webProxy });
            container.RegisterInstance(new NetworkServiceOptions { BaseAddress = options.OnlineServiceAddress, ProxyBaseAddress = onlineProxyAddress, WebProxy = webProxy });
            container.RegisterInstance(new BlobServiceOptions { BaseAddress = options.DownloadCentreAddress, ProxyBaseAddress = onlineProxyAddress, WebProxy = webProxy });
            // An empty list, so the services that take validators from the container get none.
            container.RegisterInstance<IEnumerable<ICertificateValidator>>(new ICertificateValidator[0]);
            // A token makes its own update web service; the authentication and blob services end
            // their proxy after each call, so each call takes a new one.
            container.RegisterType<IUpdateWebService, UpdateWebService>();
            // Each call resolves a new update web service. The override matches the constructor
            // parameter named token, so renaming that parameter would stop the token from being
            // passed.
            container.RegisterInstance<Func<Token, IUpdateWebService>>(token => container.Resolve<IUpdateWebService>(new ParameterOverride("token", token)));
            container.RegisterType<IAuthenticationService, AuthenticationService>();
            // Unlike the services around it, a single NetworkService is shared for the container's
            // lifetime.
            container.RegisterSingleton<INetworkService, NetworkService>();
            container.RegisterType<IBlobService, BlobService>();
            // A GUS service is good for one call, with the update services the request came through.
            container.RegisterType<IGusService, GusService>();
            // gusId and masterBaseAddress are captured once, when the container is built; only the
            // route ids vary from call to call.
            container.RegisterInstance<Func<IEnumerable<string>, IGusService>>(routeIds => container.Resolve<IGusService>(
                new ParameterOverride("gusServiceOptions", new GusServiceOptions { BaseAddress = masterBaseAddress, GusId = gusId, GusRouteIds = routeIds })));
            // The main update service's address and the GUS certificate change while the service
            // runs (enrollment, recruitment): the business layer gives them to each new service.
            container.RegisterType<IMasterService, MasterService>();
            // As with the token factory, these overrides depend on the constructor parameter names
            // masterServiceOptions, slaveServiceOptions, certificateValidators and options.
            container.RegisterInstance<Func<MasterServiceOptions, IMasterService>>(serviceOptions => container.Resolve<IMasterService>(new ParameterOverride("masterServiceOptions", serviceOptions)));
            container.RegisterType<ISlaveService, SlaveService>();
            container.RegisterInstance<Func<SlaveServiceOptions, IEnumerable<ICertificateValidator>, ISlaveService>>((serviceOptions, validators) =>
                container.Resolve<ISlaveService>(new ParameterOverride("slaveServiceOptions", serviceOptions), new ParameterOverride("certificateValidators", validators)));
            container.RegisterType<IMasterSignalRProxy, MasterSignalRProxy>();
            container.RegisterInstance<Func<MasterSignalRProxyOptions, IMasterSignalRProxy>>(proxyOptions => container.Resolve<IMasterSignalRProxy>(new ParameterOverride("options", proxyOptions)));
            container.RegisterInstance(new SlaveStore(settings.DataStore));
            // One object is registered under both its class and ISlaveConnections, so either
            // resolves to the same connections.
            var slaveConnections = new SlaveConnections();
            container.RegisterInstance(slaveConnections);
            container.RegisterInstance<ISlaveConnections>(slaveConnections);

            // Singletons, so the IWebProxy that Run resolves for the host is the same instance
            // every other resolution gets.
            container.RegisterSingleton<IUpdateServiceBehavior, UpdateServiceBehavior>();
            container.RegisterSingleton<IWebProxy, WebProxyClient>();
            return container;
        }
    }
}
