/*
 * Runs the built service executable under mono as a child process, driven by a generated config
 * file. That file sets free HTTP and HTTPS ports and a data folder inside a per-test temporary
 * directory. StartAsync waits until the service answers, then tests request pages over HTTPS with
 * certificate checks off, or over plain HTTP. One test logs in by initializing a password and
 * taking a bearer token, then checks which settings markers appear for a master and for a
 * standalone setup; the other turns certificate generation off and reads the certificate page over
 * HTTP. Dispose stops the process, removes the certificate whose thumbprint the service saved, and
 * deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.WebApi;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The web pages of the update service as its start command runs it (as in UpdateServiceTests),
    /// on free 127.0.0.1 ports with a temporary data folder, opened as a browser opens them.
    /// </summary>
    public class WebPagesTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "WebPagesTests-" + Guid.NewGuid());
        private readonly int _httpPort = UpdateServiceTests.FreePort();
        /// <summary>
        /// Chosen per test instance and written into the service's config by StartAsync.
        /// </summary>
        private readonly int _httpsPort = UpdateServiceTests.FreePort();
        private readonly HttpClient _client;
        private readonly HttpClient _http;
        private Process _service;

        public WebPagesTests()
        {
            Directory.CreateDirectory(_folder);
            // Any server certificate is accepted, because the service serves HTTPS with a
            // certificate it made for itself.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => true };
            _client = new HttpClient(handler) { BaseAddress = new Uri($"https://127.0.0.1:{_httpsPort}/") };
            // Redirects are not followed, so this client sees the service's own HTTP answers
            // instead of landing on HTTPS.
            _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri($"http://127.0.0.1:{_httpPort}/") };
        }

        public void Dispose()
        {
            _client.Dispose();
            _http.Dispose();
            if (_service != null)
            {
                // Closing standard input is the stop signal used here; Kill follows only if the
                // process has not exited within 30 seconds.
                _service.StandardInput.Close();
                if (!_service.WaitForExit(30000))
                {
                    _service.Kill();
                }
            }

            var settings = Path.Combine(_folder, "data", "settings.json");
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                // The certificate the service made for itself.
                store.Open(OpenFlags.ReadWrite);
                // The thumbprint comes from the settings.json the service wrote under data. With
                // no file, or a null value, the search runs with an empty string instead of
                // throwing.
                store.RemoveRange(store.Certificates.Find(X509FindType.FindByThumbprint, File.Exists(settings) ? JObject.Parse(File.ReadAllText(settings))["GusCertificateThumbprint"].Value<string>() ?? "" : "", false));
            }

            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// A master address makes the service a master and an empty one makes it standalone; type
        /// is also the path segment of the InitializePassword call.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", "Master")]
        [InlineData("", "Standalone")]
        public async Task PagesShowTheVersionAndThePartialsOfTheServiceType(string masterAddress, string type)
        {
            await StartAsync(masterAddress, true);
            var version = FileVersionInfo.GetVersionInfo(typeof(WebApiHost).Assembly.Location).FileVersion;
            // The version is read from the file version of the assembly holding WebApiHost, so the
            // page must show the version of that binary.
            Assert.Contains($"<p>Version {version}</p>", await _client.GetStringAsync(""));
            Assert.Contains("Page not found", await _client.GetStringAsync("no/such/page"));
            // Before login the partials answer 401, while the home page and the not-found page are
            // served anonymously.
            Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("HomeContent")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("SettingContent")).StatusCode);

            var initialization = new { Password = "Secret-123", ConfigToolUsername = "admin", DomainUsername = "root", DomainUserPassword = "x" };
            // A successful initialization answers with an empty JSON array.
            Assert.Equal("[]", await (await _client.PostAsync($"Web/Login/{type}/InitializePassword", new StringContent(JsonConvert.SerializeObject(initialization), Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());
            // The password grant uses the ConfigToolUsername and Password just set. The
            // access_token from the JSON answer becomes the default bearer header for the later
            // requests.
            var token = await _client.PostAsync("Token", new StringContent("grant_type=password&username=admin&password=Secret-123", Encoding.UTF8, "application/x-www-form-urlencoded"));
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", JObject.Parse(await token.Content.ReadAsStringAsync())["access_token"].Value<string>());

            var home = await _client.GetStringAsync("HomeContent");
            Assert.Contains("id=\"local-products\"", home);
            Assert.Contains("id=\"servers-workstations\"", home);
            var setting = await _client.GetStringAsync("SettingContent");
            Assert.Contains("id=\"credentials\"", setting);
            Assert.Contains("id=\"credentials-standalone-and-master\"", setting);
            Assert.Contains("id=\"save-result\"", setting);
            // Each marker must be present on a master and absent on a standalone service.
            foreach (var mainOnly in new[] { "id=\"credentials-master\"", "id=\"master-connection-string\"", "name=\"ServerAddresses\"", "name=\"IsScGusIntegrationDisabled\"" })
            {
                Assert.Equal(type == "Master", setting.Contains(mainOnly));
            }

            Assert.DoesNotContain("@", home + setting);
        }

        [Fact]
        public async Task WithoutACertificateTheCertificatePageListsTheMachinesCertificates()
        {
            // Because _http does not follow redirects, GetStringAsync succeeding here shows that
            // the page is served over plain HTTP, not redirected.
            await StartAsync("", false);
            Assert.Contains("<form id=\"certificates\">", await _http.GetStringAsync("Certificates"));
            var certificates = await _http.GetAsync("Web/Certificates");
            Assert.Equal(HttpStatusCode.OK, certificates.StatusCode);
            // Only the shape is checked, a JSON array that may be empty, because the machine's
            // certificates vary.
            Assert.IsType<JArray>(JToken.Parse(await certificates.Content.ReadAsStringAsync()));
        }

        private async Task StartAsync(string masterAddress, bool enableCertificateGeneration)
        {
            var settingsFile = Path.Combine(_folder, "service.config");
            // Both online addresses point back at the service's own HTTP port. DataFolder is given
            // as relative "data", the folder where Dispose later looks for settings.json.
            File.WriteAllText(settingsFile, $@"<configuration><appSettings>
  <add key=""WebApiPort"" value=""{_httpPort}"" /><add key=""HttpsWebApiPort"" value=""{_httpsPort}"" /><add key=""DataFolder"" value=""data"" />
  <add key=""MasterAddress"" value=""{masterAddress}"" /><add key=""EnableCertificateGeneration"" value=""{enableCertificateGeneration}"" />
  <add key=""OnlineServiceAddress"" value=""http://127.0.0.1:{_httpPort}/"" /><add key=""DownloadCentreAddress"" value=""http://127.0.0.1:{_httpPort}/"" />
</appSettings></configuration>");
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TelroTo.Service.exe");
            // Standard input is redirected so that Dispose can close it to stop the service.
            _service = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{settingsFile}\"") { UseShellExecute = false, RedirectStandardInput = true });
            // Up to 360 tries, 500 ms apart, gives about three minutes before the timeout.
            for (var attempt = 0; attempt < 360; attempt++)
            {
                try
                {
                    // Any answer on the HTTP port (the redirect to HTTPS) tells that the service listens.
                    await _http.GetAsync("");
                    return;
                }
                catch (HttpRequestException)
                {
                }

                // A process that has already exited fails the test at once instead of waiting out
                // the loop.
                Assert.False(_service.HasExited, "The update service ended.");
                await Task.Delay(500);
            }

            throw new TimeoutException("The update service did not answer.");
        }
    }
}
