/*
 * Drives the update service over HTTP through its products, update refresh, download and install
 * routes, with each test getting its own temporary folder for both processes. The constructor
 * points the service's online service and download centre settings at the same online service
 * process. Tests register uninstall entries and edit the catalogue before StartAsync, which starts
 * both processes, sets the main password and signs in with a bearer token. Download and install
 * routes answer 303, and WaitForRequestAsync polls the given location until the state ends. The
 * theory instead builds UpdateServiceBehavior in process and calls GetValidUpdates directly.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.Business;
using TelroTo.Business.Authentication;
using TelroTo.Business.Configuration;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Storage;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The products and updates of the update service as its start command runs it, against the
    /// online service stand-in (stubs/OnlineService) on a free 127.0.0.1 port with a copy of its
    /// sample catalogue, and a registry of its own (MONO_REGISTRY_PATH) where the test and the
    /// packages' setups write the uninstall entries.
    /// </summary>
    public class ProductsAndUpdatesTests : IDisposable
    {
        private const string Password = "Secret-123";
        private const string DoorPlugin = "49116ed7-57cb-49e7-a140-3c558e5aa6c2";
        private const string CameraPlugin = "0faeae97-0f6b-4254-9377-abc28e6a49e3";
        /// <summary>
        /// Values of a request's State that WaitForRequestAsync takes as its end; any other value
        /// keeps it polling.
        /// </summary>
        private const int Completed = 3;
        private const int Failed = 4;

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a new folder under the
        /// temp path; Dispose removes it with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ProductsAndUpdatesTests-" + Guid.NewGuid());
        private readonly OnlineServiceProcess _onlineService;
        private readonly ServiceProcess _service;

        public ProductsAndUpdatesTests()
        {
            _onlineService = new OnlineServiceProcess(_folder);
            _service = new ServiceProcess(_folder);
            _service.Settings["OnlineServiceAddress"] = _onlineService.Address;
            // The download centre is the online service's own address, so package files come from
            // the same process that serves the catalogue.
            _service.Settings["DownloadCentreAddress"] = _onlineService.Address;
        }

        public void Dispose()
        {
            // Both processes are disposed before their folder is deleted.
            _service.Dispose();
            _onlineService.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task ProductsAreTheUninstallEntriesThatTheOnlineServiceNames()
        {
            // Only the door plugin entry should come back, because the second entry is not a
            // product the online service names; the camera plugin is named but not installed, so
            // its route is 404.
            _service.RegisterProduct(DoorPlugin, "Lantedor Door Plugin", "1.1.0");
            _service.RegisterProduct("another", "Another Program", "3.0");
            await StartAsync();

            var product = Assert.Single(await GetJsonAsync<JArray>("api/v5/products"));
            Assert.Equal(DoorPlugin, product["Id"].Value<string>());
            Assert.Equal("1.1.0", product["Version"].Value<string>());
            Assert.Equal(HttpStatusCode.NotFound, (await _service.Client.GetAsync($"api/v5/products/{CameraPlugin}")).StatusCode);
        }

        [Fact]
        public async Task RefreshFindsTheUpdatesNewerThanTheInstalledVersion()
        {
            await StartAsync();
            // Each pass re-registers the installed version and refreshes. At 1.0.0 both 1101 and
            // 1102 are newer, at 1.1.0 only 1102, and at 1.2.0 none, so the sorted ids must be
            // [1101, 1102], then [1102], then empty.
            foreach (var (installed, gpackIds) in new[] { ("1.0.0", new[] { 1101, 1102 }), ("1.1.0", new[] { 1102 }), ("1.2.0", new int[0]) })
            {
                _service.RegisterProduct(DoorPlugin, "Lantedor Door Plugin", installed);
                var refresh = await PostJsonAsync("api/v5/product-updates/refresh", null);

                // Refresh answers 303, and its location is the update list that the next line
                // reads.
                Assert.Equal(HttpStatusCode.SeeOther, refresh.StatusCode);
                var updates = await GetJsonAsync<JArray>(refresh.Headers.Location.OriginalString);
                Assert.Equal(gpackIds, updates.Select(update => update["GpackId"].Value<int>()).OrderBy(id => id));
            }
        }

        [Fact]
        public async Task DownloadPutsTheCheckedFileInTheDownloadFolder()
        {
            var catalogue = JObject.Parse(File.ReadAllText(Path.Combine(_onlineService.Catalogue, "catalogue.json")));
            // Gpack 1101's catalogue hash is replaced before the service starts, and the test
            // expects its download to fail and leave no file.
            catalogue["Gpacks"].Single(gpack => gpack["Id"].Value<int>() == 1101)["Hash"] = new string('0', 64);
            File.WriteAllText(Path.Combine(_onlineService.Catalogue, "catalogue.json"), catalogue.ToString());
            _service.RegisterProduct(DoorPlugin, "Lantedor Door Plugin", "1.0.0");
            await StartAsync();
            await PostJsonAsync("api/v5/product-updates/refresh", null);

            // 1102 goes through the list route, and 1101 goes through the single-gpack route
            // without prerequisites; each answers 303 and is waited on until it ends.
            var downloaded = await WaitForRequestAsync(await PostJsonAsync("api/v5/product-updates/download", new { GpackIds = new[] { 1102 } }));
            var wrongHash = await WaitForRequestAsync(await PostJsonAsync("api/v5/product-updates/1101/download", new { IncludePrerequisites = false }));

            var downloadFolder = Path.Combine(_folder, "data", "gpacks");
            Assert.Equal(Completed, downloaded);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_onlineService.Catalogue, "door-plugin-1.2.0.zip")), File.ReadAllBytes(Path.Combine(downloadFolder, "door-plugin-1.2.0.zip")));
            Assert.Equal(Failed, wrongHash);
            // A failed check must leave nothing behind in the download folder.
            Assert.False(File.Exists(Path.Combine(downloadFolder, "door-plugin-1.1.0.zip")));
        }

        [Fact]
        public async Task HomePageDownloadsTheUpdateAsWebUpdatesLocalGivesIt()
        {
            _service.RegisterProduct(DoorPlugin, "Lantedor Door Plugin", "1.1.0");
            await StartAsync();
            // The web routes are used in order: refresh, then the local list, which must hold the
            // single update found for 1.1.0.
            await _service.Client.GetAsync("Web/Updates/Refresh");
            var update = Assert.Single(await GetJsonAsync<JArray>("Web/Updates/Local"));

            // Install false asks only for a download; the selection carries the update's id and
            // product type as the local list gave them.
            var selected = new { ProductUpdateInformation = new[] { new { Id = update["Id"], Type = update["ProductType"] } }, Install = false };
            var download = await _service.Client.PutAsync("Web/Updates/Update", new StringContent(JsonConvert.SerializeObject(selected), Encoding.UTF8, "application/json"));
            // Web/Updates/Current is polled every 500 ms for up to 240 tries, about two minutes,
            // until it lists nothing. If it never empties, the loop just ends and the assertions
            // below decide.
            for (var attempt = 0; attempt < 240 && (await GetJsonAsync<JArray>("Web/Updates/Current")).Any(); attempt++)
            {
                await Task.Delay(500);
            }

            Assert.Equal(HttpStatusCode.NoContent, download.StatusCode);
            Assert.True(File.Exists(Path.Combine(_folder, "data", "gpacks", "door-plugin-1.2.0.zip")));
            Assert.True(Assert.Single(await GetJsonAsync<JArray>("Web/Updates/Local"))["IsProductDownloaded"].Value<bool>());
        }

        [Fact]
        public async Task InstallationRunsTheSetupAndTheVersionChanges()
        {
            // A package whose setup can't read what it installs.
            using (var package = ZipFile.Open(Path.Combine(_onlineService.Catalogue, "door-plugin-1.1.0.zip"), ZipArchiveMode.Update))
            using (var productFile = new StreamWriter(package.GetEntry("product.txt").Open()))
            {
                // The writer is disposed first and the archive second, so the changed entry is
                // saved into the zip before the service starts.
                productFile.Write("Version=none");
            }

            _service.RegisterProduct(DoorPlugin, "Lantedor Door Plugin", "1.0.0");
            await StartAsync();
            await PostJsonAsync("api/v5/product-updates/refresh", null);

            // Installing 1101 fails and the product stays at 1.0.0. Then 1102 installs without
            // prerequisites, moving the product straight to 1.2.0, after which no update is left
            // to list.
            Assert.Equal(Failed, await WaitForRequestAsync(await PostJsonAsync("api/v5/product-updates/install", new { GpackIds = new[] { 1101 } })));
            Assert.Equal("1.0.0", (await GetJsonAsync<JObject>($"api/v5/products/{DoorPlugin}"))["Version"].Value<string>());
            Assert.Equal(Completed, await WaitForRequestAsync(await PostJsonAsync("api/v5/product-updates/1102/install", new { IncludePrerequisites = false })));
            Assert.Equal("1.2.0", (await GetJsonAsync<JObject>($"api/v5/products/{DoorPlugin}"))["Version"].Value<string>());
            Assert.Empty(await GetJsonAsync<JArray>("api/v5/product-updates"));
        }

        [Fact]
        public async Task AnOnlineServiceThatRefusesTheTokenOrIsDownFailsTheRefresh()
        {
            var catalogue = JObject.Parse(File.ReadAllText(Path.Combine(_onlineService.Catalogue, "catalogue.json")));
            // The catalogue accepts only another system while the service names THIS-SYSTEM, so
            // the first refresh is refused with the verification message. After Stop, the second
            // refresh cannot reach the server at all. Both give 400, each with its own message.
            catalogue["Systems"] = new JArray("ANOTHER-SYSTEM");
            File.WriteAllText(Path.Combine(_onlineService.Catalogue, "catalogue.json"), catalogue.ToString());
            _service.Settings["SecurityCenterSystemId"] = "THIS-SYSTEM";
            await StartAsync();

            var refused = await PostJsonAsync("api/v5/product-updates/refresh", null);
            _onlineService.Stop();
            var down = await PostJsonAsync("api/v5/product-updates/refresh", null);

            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Equal(CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED, JObject.Parse(await refused.Content.ReadAsStringAsync())["Message"].Value<string>());
            Assert.Equal(HttpStatusCode.BadRequest, down.StatusCode);
            Assert.Equal(CommonResources.CannotConnectToServer, JObject.Parse(await down.Content.ReadAsStringAsync())["Message"].Value<string>());
        }

        /// <summary>
        /// The refusals of GetValidUpdates, whose codes the web proxy turns into its answers: no
        /// system id, a system that the support team manages, a product the online service does
        /// not know.
        /// </summary>
        [Theory]
        [InlineData(null, DoorPlugin, 1)]
        [InlineData("SUPPORT-SYSTEM", DoorPlugin, 2)]
        [InlineData("THIS-SYSTEM", "e1f0d5a2-31b4-4c07-9d58-0c2f7e6a9b11", 3)]
        public async Task ValidUpdatesRefusedAreGenericExceptionsWithTheirCode(string systemId, string productId, int errorCode)
        {
            var catalogue = JObject.Parse(File.ReadAllText(Path.Combine(_onlineService.Catalogue, "catalogue.json")));
            catalogue["SupportManagedSystems"] = new JArray("SUPPORT-SYSTEM");
            File.WriteAllText(Path.Combine(_onlineService.Catalogue, "catalogue.json"), catalogue.ToString());
            await _onlineService.StartAsync();
            var logs = new LogHelperFactory(Path.Combine(_folder, "logs"));
            // The system id goes into the options as the theory gives it, which is null in the
            // first case.
            var settings = new SettingsStore(new UpdateServiceOptions { DataFolder = Path.Combine(_folder, "data"), SecurityCenterSystemId = systemId });
            var online = new Uri(_onlineService.Address);
            // Built in process rather than over HTTP, so the thrown exception and its
            // ResponseErrors can be checked directly. Both client factories aim at the online
            // service, and the remaining eight arguments are null.
            var behavior = new UpdateServiceBehavior(logs, settings, new PasswordStore(settings.DataStore), new UpdateStore(settings.DataStore), new RegistryManager(),
                token => new UpdateWebService(logs, Mapping.Helper, new UpdateWebServiceOptions { BaseAddress = online }, token),
                () => new AuthenticationService(logs, Mapping.Helper, new AuthenticationServiceOptions { BaseAddress = online }),
                null, null, null, null, null, null, null, null);

            var products = new Product[] { new GenericProduct { Id = Guid.Parse(productId), Version = new Version(1, 0, 0) } };
            // A single product at version 1.0.0 with the theory's id; the call must throw rather
            // than return.
            var exception = Assert.Throws<GenericException>(() => behavior.GetValidUpdates(products, new Product[0], true));

            // Exactly one response error is allowed, and it must carry the theory's code.
            Assert.Equal(errorCode, exception.ResponseErrors.Single().ErrorCode);
        }

        /// <summary>
        /// The online service, then the update service with its main password set, signed in.
        /// </summary>
        private async Task StartAsync()
        {
            // The main password must be initialised before SignInAsync can use it. The returned
            // token becomes the client's default bearer header, so every later call in the test is
            // authenticated.
            await _onlineService.StartAsync();
            await _service.StartAsync();
            await PostJsonAsync("api/v5/settings/initialize-main-password", new { Password, SecurityCenterUsername = "admin", SecurityCenterPassword = "" });
            _service.Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await _service.SignInAsync(Password));
        }

        /// <summary>
        /// The state of the request that a 303 points at, once it ended.
        /// </summary>
        private async Task<int> WaitForRequestAsync(HttpResponseMessage seeOther)
        {
            // Any status other than 303 fails here, before polling starts.
            Assert.Equal(HttpStatusCode.SeeOther, seeOther.StatusCode);
            for (var attempt = 0; attempt < 240; attempt++)
            {
                // The location is requested as given, every 500 ms for up to 240 tries, about two
                // minutes, before the timeout is thrown.
                var state = (await GetJsonAsync<JObject>(seeOther.Headers.Location.OriginalString))["State"].Value<int>();
                if (state == Completed || state == Failed)
                {
                    return state;
                }

                await Task.Delay(500);
            }

            throw new TimeoutException("The request did not end.");
        }

        private async Task<T> GetJsonAsync<T>(string path) where T : JToken
        {
            // The cast fails when the body parses to another token kind than T, such as an object
            // where an array was asked for.
            return (T)JToken.Parse(await _service.Client.GetStringAsync(path));
        }

        private Task<HttpResponseMessage> PostJsonAsync(string path, object body)
        {
            // A null body serializes to the JSON literal null, which is what the refresh calls
            // send.
            return _service.Client.PostAsync(path, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
        }
    }
}
