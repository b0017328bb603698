using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The service tests start several mono processes each; run side by side on a small machine, their
// starts outlast the waits, so the test classes run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateService.Tests
{
    /// <summary>
    /// The update service as its start command runs it (mono TelroTo.Service.exe with a settings
    /// file), on free 127.0.0.1 ports with its data in a folder of the test, and a client of its
    /// HTTPS port.
    /// </summary>
    internal sealed class ServiceProcess : IDisposable
    {
        private readonly string _networkNamespace;
        private Process _service;

        public ServiceProcess(string folder) : this(folder, "127.0.0.1", UpdateServiceTests.FreePort(), UpdateServiceTests.FreePort(), null)
        {
        }

        /// <summary>
        /// The update service on those ports, started in that network namespace (ip netns exec)
        /// unless null, its client calling it at that address.
        /// </summary>
        public ServiceProcess(string folder, string address, int httpPort, int httpsPort, string networkNamespace)
        {
            Folder = folder;
            HttpPort = httpPort;
            HttpsPort = httpsPort;
            _networkNamespace = networkNamespace;
            var handler = new HttpClientHandler { AllowAutoRedirect = false, ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => true };
            Client = new HttpClient(handler) { BaseAddress = new Uri($"https://{address}:{HttpsPort}/") };
            Settings = new Dictionary<string, string>
            {
                { "WebApiPort", HttpPort.ToString() },
                { "HttpsWebApiPort", HttpsPort.ToString() },
                { "DataFolder", "data" },
                { "LogLevel", "Info" },
                { "MasterAddress", "127.0.0.1" },
                { "OnlineServiceAddress", $"http://127.0.0.1:{HttpPort}/" },
                { "DownloadCentreAddress", $"http://127.0.0.1:{HttpPort}/" }
            };
            Environment["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
        }

        public string Folder { get; }

        public int HttpPort { get; }

        public int HttpsPort { get; }

        public HttpClient Client { get; }

        /// <summary>
        /// The appSettings of the settings file; the online service and the download centre are
        /// the service's own HTTP port unless set.
        /// </summary>
        public Dictionary<string, string> Settings { get; }

        /// <summary>
        /// Environment variables of the service's process; its registry is a folder of the test.
        /// </summary>
        public Dictionary<string, string> Environment { get; } = new Dictionary<string, string>();

        public async Task StartAsync()
        {
            var settingsFile = Path.Combine(Folder, "service.config");
            new XElement("configuration", new XElement("appSettings", Settings.Select(setting => new XElement("add", new XAttribute("key", setting.Key), new XAttribute("value", setting.Value))))).Save(settingsFile);
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TelroTo.Service.exe");
            var arguments = $"\"{exe}\" \"{settingsFile}\"";
            var startInfo = _networkNamespace == null ? new ProcessStartInfo("mono", arguments) : new ProcessStartInfo("ip", $"netns exec {_networkNamespace} mono {arguments}");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardInput = true;
            foreach (var variable in Environment)
            {
                startInfo.EnvironmentVariables[variable.Key] = variable.Value;
            }

            _service = Process.Start(startInfo);
            for (var attempt = 0; attempt < 360; attempt++)
            {
                try
                {
                    if ((await Client.GetAsync("Web/Login/GusInitialization")).IsSuccessStatusCode)
                    {
                        return;
                    }
                }
                catch (HttpRequestException)
                {
                }

                Assert.False(_service.HasExited, "The update service ended.");
                await Task.Delay(500);
            }

            throw new TimeoutException("The update service did not answer.");
        }

        /// <summary>The end of its standard input stops the service.</summary>
        public void Stop()
        {
            if (_service == null)
            {
                return;
            }

            _service.StandardInput.Close();
            if (!_service.WaitForExit(30000))
            {
                _service.Kill();
            }

            _service = null;
        }

        /// <summary>
        /// The uninstall entry of a product as Mono's file registry of the service (MONO_REGISTRY_PATH)
        /// keeps it, under the key of the product's id as the setups write it.
        /// </summary>
        public void RegisterProduct(string key, string displayName, string displayVersion)
        {
            var folder = Path.Combine(Environment["MONO_REGISTRY_PATH"], "LocalMachine", "software", "microsoft", "windows", "currentversion", "uninstall", $"{{{key}}}");
            Directory.CreateDirectory(folder);
            new XElement("values",
                new XElement("value", new XAttribute("name", "DisplayName"), new XAttribute("type", "string"), displayName),
                new XElement("value", new XAttribute("name", "DisplayVersion"), new XAttribute("type", "string"), displayVersion)).Save(Path.Combine(folder, "values.xml"));
        }

        public async Task<string> SignInAsync(string password)
        {
            var response = await Client.PostAsync("Token", new StringContent($"grant_type=password&username=admin&password={password}", Encoding.UTF8, "application/x-www-form-urlencoded"));
            return response.IsSuccessStatusCode ? JObject.Parse(await response.Content.ReadAsStringAsync())["access_token"].Value<string>() : null;
        }

        public void Dispose()
        {
            Client.Dispose();
            Stop();
            var settings = Path.Combine(Folder, "data", "settings.json");
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                // The certificate the service made for itself.
                store.Open(OpenFlags.ReadWrite);
                store.RemoveRange(store.Certificates.Find(X509FindType.FindByThumbprint, File.Exists(settings) ? (string)JObject.Parse(File.ReadAllText(settings))["GusCertificateThumbprint"] ?? "" : "", false));
            }
        }
    }
}
