/*
 * Runs end-to-end scenarios against two update service processes provided by TwoInstances. Each is
 * reached through its own HttpClient, with JSON built from anonymous objects and read back as
 * JObject or JArray. StartMainAsync must run before any authenticated call to the main service,
 * because it sets the main password and installs the bearer token. The recruitment test also
 * starts the online service process on the host address and points both services at it. It seeds
 * the slave's Mono registry folder before either process starts, and polls through WaitForAsync
 * for results that arrive later. A third test calls UpdateServiceBehavior directly in this process
 * against an address where nothing answers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.Business;
using TelroTo.Business.Authentication;
using TelroTo.Business.Configuration;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Storage;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// A main update service and a second one in a network namespace of its own (TwoInstances),
    /// both as their start command runs them: the second enrolls (initialized on its sign-in page,
    /// or recruited by the main one), reports its products, and carries out what the main one sends
    /// it over the hub. The online service stand-in listens on the main side's address, which both
    /// reach.
    /// </summary>
    public class MasterSlaveTests : IDisposable
    {
        /// <summary>
        /// The same password first initializes the main service and then signs in to it.
        /// </summary>
        private const string Password = "Secret-123";
        /// <summary>
        /// This key serves as the uninstall registry key of the seeded plugin and as the ProductId
        /// the main service must later report.
        /// </summary>
        private const string DoorPlugin = "49116ed7-57cb-49e7-a140-3c558e5aa6c2";
        /// <summary>
        /// The integer value of EnrollmentState that the test expects for a slave awaiting
        /// approval.
        /// </summary>
        private const int Pending = 1;

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "MasterSlaveTests-" + Guid.NewGuid());
        private readonly TwoInstances _instances;
        /// <summary>
        /// Set only by the recruitment test, hence the null-conditional dispose.
        /// </summary>
        private OnlineServiceProcess _onlineService;

        public MasterSlaveTests()
        {
            _instances = new TwoInstances(_folder);
        }

        public void Dispose()
        {
            // The processes are stopped before the folder they were given is deleted.
            _instances.Dispose();
            _onlineService?.Dispose();

            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The sign-in page's enrollment: the main service pins the slave's certificate and keeps it
        /// pending; the slave routes take that certificate only.
        /// </summary>
        [Fact]
        public async Task InitializedSlaveEnrollsPendingWithItsCertificatePinned()
        {
            // The main service must be up and signed in before the slave asks to enroll with it.
            await StartMainAsync();
            await _instances.Slave.StartAsync();

            // The enrollment goes through the slave's own client and names the main service by the
            // host address.
            var errors = await PostJsonAsync(_instances.Slave.Client, "Web/Login/Standalone/InitializeEnrollment",
                new { MainGusAddress = _instances.HostAddress, DomainUsername = "root", DomainUserPassword = "x" });

            // An empty error array means the enrollment request was accepted.
            Assert.Empty(JArray.Parse(await errors.Content.ReadAsStringAsync()));
            // Exactly one workstation must be listed, and it must still be pending.
            var slave = Assert.Single(await GetJsonAsync<JArray>(_instances.Main.Client, "Web/Enrollments/Slaves/Workstations"));
            Assert.Equal(Pending, slave["EnrollmentState"].Value<int>());
            // The thumbprint pinned by the main service must equal the one in the slave's
            // settings. The comparison ignores case because the two sides may write the hex digits
            // differently.
            var details = await GetJsonAsync<JObject>(_instances.Main.Client, $"Web/Enrollments/Slaves/{slave["Id"]}/Details");
            var certificate = GusCertificateHelper.TryGetGusCertificate(ReadSettings(_instances.Slave)["GusCertificateThumbprint"].Value<string>());
            Assert.Equal(certificate.Thumbprint, details["CertificateThumbprintSha1"].Value<string>(), StringComparer.OrdinalIgnoreCase);

            var mainCertificate = GusCertificateHelper.TryGetGusCertificate(ReadSettings(_instances.Main)["GusCertificateThumbprint"].Value<string>());
            // The route accepts only the pinned certificate: no certificate and the main service's
            // own certificate are both refused.
            Assert.Equal(HttpStatusCode.OK, await PostStateAsync(slave["Id"].Value<string>(), certificate));
            Assert.Equal(HttpStatusCode.Unauthorized, await PostStateAsync(slave["Id"].Value<string>(), null));
            Assert.Equal(HttpStatusCode.Unauthorized, await PostStateAsync(slave["Id"].Value<string>(), mainCertificate));
        }

        /// <summary>
        /// A standalone machine that the main service recruits becomes its slave, enrolled; its
        /// products arrive, it downloads the update the main service sends it over the hub, and the
        /// results come back.
        /// </summary>
        [Fact]
        public async Task RecruitedStandaloneReportsAndCarriesOutTheHubCommands()
        {
            // The online service listens on the host address, which both the main service and the
            // namespaced slave can reach, on a fresh port.
            var onlineServiceAddress = $"http://{_instances.HostAddress}:{UpdateServiceTests.FreePort()}/";
            _onlineService = new OnlineServiceProcess(_folder, onlineServiceAddress);
            await _onlineService.StartAsync();
            // Settings and environment are changed before either StartAsync call, so each process
            // reads them when it starts.
            foreach (var service in new[] { _instances.Main, _instances.Slave })
            {
                service.Settings["OnlineServiceAddress"] = onlineServiceAddress;
                service.Settings["DownloadCentreAddress"] = onlineServiceAddress;
                // MONO_REGISTRY_PATH moves Mono's file-based registry into the service folder.
                // Register writes into that same tree.
                service.Environment["MONO_REGISTRY_PATH"] = Path.Combine(service.Folder, "registry");
            }

            // An empty MasterAddress starts the slave standalone, so it has to be recruited.
            _instances.Slave.Settings["MasterAddress"] = "";
            // Seeds an uninstall entry so the slave reports the plugin as installed at version
            // 1.1.0.
            Register(_instances.Slave, DoorPlugin, "Lantedor Door Plugin", "1.1.0");
            await StartMainAsync();
            await _instances.Slave.StartAsync();

            var recruitment = await PostJsonAsync(_instances.Main.Client, "Web/RecruitmentRequests", new
            {
                DomainUserCredentials = new { Username = "root", Password = "x" },
                MainGusAddress = _instances.HostAddress,
                MachineAddresses = new[] { _instances.NamespaceAddress }
            });

            // An empty JSON object in the response means the recruitment raised no error.
            Assert.Empty(JObject.Parse(await recruitment.Content.ReadAsStringAsync()));
            // Polls until a workstation lists at least one product, because products are reported
            // some time after enrollment. The ?. check skips entries without a Products field.
            var slave = await WaitForAsync(async () => (await GetJsonAsync<JArray>(_instances.Main.Client, "Web/Home/Slaves/Workstations")).SingleOrDefault(s => s["Products"]?.Any() == true));
            Assert.Equal(DoorPlugin, slave["Products"].Single()["ProductId"].Value<string>());
            var version = slave["Products"].Single()["InstalledVersion"];
            // The installed version arrives as separate _Major, _Minor and _Build fields and is
            // rebuilt here for comparison.
            Assert.Equal(new Version(1, 1, 0), new Version(version["_Major"].Value<int>(), version["_Minor"].Value<int>(), version["_Build"].Value<int>()));
            // After recruitment the slave names the main service's address as its master.
            Assert.Equal(_instances.HostAddress, (await GetJsonAsync<JObject>(_instances.Slave.Client, "Web/Login/GusInitialization"))["MainGusAddress"].Value<string>());

            // Asks for update 1102 from the catalogue with Install false. The checks below look
            // for the downloaded package in the slave's gpacks folder.
            var update = await PostJsonAsync(_instances.Main.Client, "Web/Home/Slaves/Update", new
            {
                SlaveProductUpdateInformations = new[] { new { Id = slave["Id"], ProductUpdateInformations = new { Install = false, ProductUpdateInformation = new[] { new { Id = 1102 } } } } }
            });

            Assert.True(update.IsSuccessStatusCode);
            // Polls the results, which arrive after the slave's download.
            var results = await WaitForAsync(async () =>
            {
                var response = await _instances.Main.Client.GetAsync($"Web/Home/Slaves/{slave["Id"]}/UpdateResults");
                var body = await response.Content.ReadAsStringAsync();
                // A failed response or a literal "null" body means no results yet; returning null
                // keeps WaitForAsync trying.
                return response.IsSuccessStatusCode && body != "null" ? JObject.Parse(body)["ProductInstallationResultsList"].SingleOrDefault() : null;
            });
            Assert.Equal("Success", results["ProductInstallationStates"].Single()["ResultState"].Value<string>());
            // The update is downloaded as door-plugin-1.2.0.zip into the slave's data/gpacks
            // folder.
            Assert.True(File.Exists(Path.Combine(_instances.Slave.Folder, "data", "gpacks", "door-plugin-1.2.0.zip")));
        }

        /// <summary>
        /// Nothing answers at the machine's address: the recruitment fails with its error code.
        /// </summary>
        [Fact]
        public void RecruitingAnUnreachableMachineGivesItsErrorCode()
        {
            // Builds the behaviour in this process with its stores under the test folder, so no
            // service process is started.
            var logs = new LogHelperFactory(Path.Combine(_folder, "logs"));
            var settings = new SettingsStore(new UpdateServiceOptions { DataFolder = Path.Combine(_folder, "data"), MasterAddress = "127.0.0.1" });
            // The stores and the SlaveService factory are given; every other dependency is null.
            var behavior = new UpdateServiceBehavior(logs, settings, new PasswordStore(settings.DataStore), new UpdateStore(settings.DataStore), null, null, null, null, null, null, null,
                (options, validators) => new SlaveService(logs, Mapping.Helper, options, validators), null, new SlaveStore(settings.DataStore), null);

            // The recruitment has to fail with a GenericException rather than return.
            var exception = Assert.Throws<GenericException>(() => behavior.Recruit(new RecruitmentRequest { MainGusAddress = "127.0.0.1", MachineAddress = _instances.NamespaceAddress }));

            // The exception carries exactly one response error, and its code must be the
            // recruitment timeout.
            Assert.Equal((int)RecruitmentErrorCodes.RecruitmentTimeoutError, exception.ResponseErrors.Single().ErrorCode);
        }

        private async Task StartMainAsync()
        {
            await _instances.Main.StartAsync();
            // The password is set first, then the bearer token from signing in stays on the
            // client's default headers for every later call.
            await PostJsonAsync(_instances.Main.Client, "api/v5/settings/initialize-main-password", new { Password, SecurityCenterUsername = "admin", SecurityCenterPassword = "" });
            _instances.Main.Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await _instances.Main.SignInAsync(Password));
        }

        /// <summary>
        /// A slave route of the main service, with that client certificate (or none).
        /// </summary>
        private async Task<HttpStatusCode> PostStateAsync(string gusId, X509Certificate2 certificate)
        {
            // Accepts the main service's certificate without validating it.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (request, serverCertificate, chain, errors) => true };
            if (certificate != null)
            {
                handler.ClientCertificates.Add(certificate);
            }

            using (var client = new HttpClient(handler))
            {
                // The route is resolved against the main client's base address, so it reaches the
                // same service without sharing that client's headers.
                var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_instances.Main.Client.BaseAddress, "api/v1/Slave/State")) { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
                request.Headers.Add("GusId", gusId);
                return (await client.SendAsync(request)).StatusCode;
            }
        }

        private static JObject ReadSettings(ServiceProcess service)
        {
            // Each service keeps its settings, including the GusCertificateThumbprint, in
            // data/settings.json under its folder.
            return JObject.Parse(File.ReadAllText(Path.Combine(service.Folder, "data", "settings.json")));
        }

        private static void Register(ServiceProcess service, string key, string displayName, string displayVersion)
        {
            // The path follows Mono's file registry layout. The tripled braces produce a key
            // folder named {key} with literal braces.
            var folder = Path.Combine(service.Folder, "registry", "LocalMachine", "software", "microsoft", "windows", "currentversion", "uninstall", $"{{{key}}}");
            Directory.CreateDirectory(folder);
            // Each value is stored as a string with its name, in the values.xml file of the key.
            new XElement("values",
                new XElement("value", new XAttribute("name", "DisplayName"), new XAttribute("type", "string"), displayName),
                new XElement("value", new XAttribute("name", "DisplayVersion"), new XAttribute("type", "string"), displayVersion)).Save(Path.Combine(folder, "values.xml"));
        }

        private static async Task<T> WaitForAsync<T>(Func<Task<T>> attempt) where T : class
        {
            // Up to 120 tries 500 ms apart, about a minute plus the time the attempts themselves
            // take. T is a class so that null can mean "not yet".
            for (var tries = 0; tries < 120; tries++)
            {
                var result = await attempt();
                if (result != null)
                {
                    return result;
                }

                await Task.Delay(500);
            }

            // Reached only when every attempt returned null.
            throw new TimeoutException("Not reached in time.");
        }

        private static Task<HttpResponseMessage> PostJsonAsync(HttpClient client, string path, object body)
        {
            // Serializes the anonymous object with Json.NET's defaults, so the property names are
            // sent as written.
            return client.PostAsync(path, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
        }

        private static async Task<T> GetJsonAsync<T>(HttpClient client, string path) where T : JToken
        {
            var response = await client.GetAsync(path);
            // On failure the message gives the path, the status code and the body.
            Assert.True(response.IsSuccessStatusCode, $"{path}: {(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
            // The cast throws when the JSON is not the requested kind of token, for example an
            // object where an array was expected.
            return (T)JToken.Parse(await response.Content.ReadAsStringAsync());
        }
    }
}
