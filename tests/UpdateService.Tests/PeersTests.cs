using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// Downloads for peers and applications, and through the main update service: a main update
    /// service and a slave of it that uses it as proxy (TwoInstances), as their start command runs
    /// them, started once for the class, with the online service stand-in at 127.0.0.1, which only
    /// the main reaches, and at the main's side of the namespace pair, where the download centre's
    /// files are.
    /// </summary>
    public class PeersTests : IClassFixture<PeersTests.Services>
    {
        private const int Succeeded = 3;
        private const int Failed = 4;

        private readonly Services _services;

        public PeersTests(Services services)
        {
            _services = services;
        }

        private HttpClient Main => _services.Instances.Main.Client;

        [Fact]
        public async Task PeerRoutesAnswerFromTheServiceState()
        {
            var bigGpackUrl = _services.PackageUrl(Services.BigGpackFile);

            Assert.True(await GetAsync<bool>(Main, "api/v1/Proxy/HasInternet"));
            Assert.True(await PostAsync<bool>(Main, "api/v1/Proxy/HasDiskSpace", bigGpackUrl));
            Assert.False(await GetAsync<bool>(Main, "api/v1/Proxy/IsStandalone"));
            Assert.True(await GetAsync<bool>(Main, "api/v1/Proxy/IsLocal"));
            Assert.Equal("127.0.0.1", (await GetAsync<JObject>(Main, "api/v1/Proxy/MasterGusParameters"))["MasterConnectionString"].Value<string>());
            Assert.Null(await GetAsync<JObject>(Main, "api/v1/Proxy/CurrentDownloadInformation"));

            // The legacy download for a peer, with the token it gets; no other token while it runs.
            var token = await GetAsync<string>(Main, "api/v1/Proxy/DownloadToken");
            var item = new { GpackItem = new { Id = Services.BigGpack, DownloadUrl = bigGpackUrl }, Token = token };
            Assert.Equal(HttpStatusCode.NoContent, (await Main.PutAsync("api/v1/Proxy/DownloadGpackForPeer", Json(item))).StatusCode);
            JObject current = null;
            for (var attempt = 0; attempt < 200 && current == null; attempt++)
            {
                await Task.Delay(25);
                current = await GetAsync<JObject>(Main, "api/v1/Proxy/CurrentDownloadInformation");
            }

            Assert.Equal(string.Empty, await GetAsync<string>(Main, "api/v1/Proxy/DownloadToken"));
            Assert.Equal(Services.BigGpack, current["GpackId"].Value<int>());
            Assert.Equal(bigGpackUrl, current["DownloadUrl"].Value<string>());
        }

        [Fact]
        public async Task PeerDownloadRequestEndsWithTheFileUnderSharedGpacks()
        {
            var id = await RequestDownloadAsync(Main, "api/v1/Proxy/DownloadRequests", new { GpackId = 1102 }, "peer-gus");

            Assert.Equal(Succeeded, (await WaitForDownloadAsync(Main, $"api/v1/Proxy/DownloadRequests/{id}"))["State"]["Status"].Value<int>());
            Assert.Equal(_services.PackageBytes("door-plugin-1.2.0.zip"), await Main.GetByteArrayAsync("api/SharedGpacks/door-plugin-1.2.0.zip"));
        }

        [Fact]
        public async Task ApplicationDownloadRequestEndsWithItsFile()
        {
            var id = await RequestDownloadAsync(Main, "api/v1/DownloadRequests", new { GpackId = 1101, AppId = Guid.NewGuid() }, null);

            var request = await WaitForDownloadAsync(Main, $"api/v1/DownloadRequests/{id}");
            Assert.Equal(Succeeded, request["State"]["Status"].Value<int>());
            Assert.Equal(Path.Combine(_services.Instances.Main.Folder, "data", "gpacks", "door-plugin-1.1.0.zip"), request["FilePath"].Value<string>());
            Assert.Equal(_services.PackageBytes("door-plugin-1.1.0.zip"), File.ReadAllBytes(request["FilePath"].Value<string>()));
        }

        /// <summary>
        /// A peer asks the slave, which has its main update service download the gpack and takes the
        /// file from it; its online calls reach the online service only through the main, and so does
        /// its check of the internet.
        /// </summary>
        [Fact]
        public async Task SlaveUsingItsMainAsProxyGetsTheFileThroughIt()
        {
            var slave = _services.Instances.Slave.Client;
            var id = await RequestDownloadAsync(slave, "api/v1/Proxy/DownloadRequests", new { GpackId = 1301 }, "peer-gus");

            Assert.Equal(Succeeded, (await WaitForDownloadAsync(slave, $"api/v1/Proxy/DownloadRequests/{id}"))["State"]["Status"].Value<int>());
            var package = _services.PackageBytes("plugin-runtime-1.0.0.zip");
            Assert.Equal(package, await slave.GetByteArrayAsync("api/SharedGpacks/plugin-runtime-1.0.0.zip"));
            Assert.Equal(package, File.ReadAllBytes(Path.Combine(_services.Instances.Main.Folder, "data", "gpacks", "plugin-runtime-1.0.0.zip")));
            Assert.True(await GetAsync<bool>(slave, "api/v1/Proxy/HasInternet"));
        }

        [Fact]
        public async Task UnknownRequestIdIsNotFound()
        {
            Assert.Equal(HttpStatusCode.NotFound, (await Main.GetAsync($"api/v1/Proxy/DownloadRequests/{Guid.NewGuid()}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Main.GetAsync($"api/v1/DownloadRequests/{Guid.NewGuid()}")).StatusCode);
        }

        /// <summary>
        /// With the peer asking, the request came through 4 update services, one more than the
        /// default MaxRequestForwards: 310 with the error code 7 (too many redirects).
        /// </summary>
        [Fact]
        public async Task RequestForwardedPastTheMaximumIsRefused()
        {
            var message = new HttpRequestMessage(HttpMethod.Post, "api/v1/Proxy/DownloadRequests") { Content = Json(new { GpackId = 1102 }) };
            message.Headers.Add("GusId", "peer-gus");
            message.Headers.Add("GUS-Trace-Route", "gus-1,gus-2,gus-3");

            var response = await Main.SendAsync(message);

            Assert.Equal(310, (int)response.StatusCode);
            Assert.Equal(7, JArray.Parse(await response.Content.ReadAsStringAsync())[0]["ErrorCode"].Value<int>());
        }

        internal static StringContent Json(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        internal static async Task<T> GetAsync<T>(HttpClient client, string path)
        {
            return JsonConvert.DeserializeObject<T>(await client.GetStringAsync(path));
        }

        internal static async Task<T> PostAsync<T>(HttpClient client, string path, object body)
        {
            var response = await client.PostAsync(path, Json(body));
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The id of the download request that the route created (201), sent as from that update
        /// service (GusId) unless null.
        /// </summary>
        internal static async Task<Guid> RequestDownloadAsync(HttpClient client, string path, object entry, string gusId)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, path) { Content = Json(entry) };
            if (gusId != null)
            {
                message.Headers.Add("GusId", gusId);
            }

            var response = await client.SendAsync(message);
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            return JsonConvert.DeserializeObject<Guid>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The download request once it succeeded or failed.
        /// </summary>
        internal static async Task<JObject> WaitForDownloadAsync(HttpClient client, string path)
        {
            for (var attempt = 0; attempt < 240; attempt++)
            {
                var request = await GetAsync<JObject>(client, path);
                var status = request["State"]["Status"].Value<int>();
                if (status == Succeeded || status == Failed)
                {
                    return request;
                }

                await Task.Delay(500);
            }

            throw new TimeoutException("The download request did not end.");
        }

        /// <summary>
        /// The online service stand-in with a copy of the sample catalogue and one large gpack more,
        /// and the two update services, the slave set to use its main as proxy, its online service and
        /// download centre at 127.0.0.1, which it reaches only through the main.
        /// </summary>
        public sealed class Services : IAsyncLifetime
        {
            /// <summary>A gpack large enough that its download and check last a while.</summary>
            public const int BigGpack = 1199;
            public const string BigGpackFile = "door-plugin-9.0.0.zip";

            private readonly string _folder = Path.Combine(Path.GetTempPath(), "PeersTests-" + Guid.NewGuid());

            public Services()
            {
                Instances = new TwoInstances(_folder);
                try
                {
                    Prepare();
                }
                catch
                {
                    Instances.Dispose();
                    throw;
                }
            }

            internal TwoInstances Instances { get; }

            internal OnlineServiceProcess OnlineService { get; private set; }

            public string PackageUrl(string file) => OnlineService.DownloadCentreAddress + "packages/" + file;

            public byte[] PackageBytes(string file) => File.ReadAllBytes(Path.Combine(OnlineService.Catalogue, file));

            public async Task InitializeAsync()
            {
                await OnlineService.StartAsync();
                await Instances.Main.StartAsync();
                await Instances.Slave.StartAsync();
            }

            public Task DisposeAsync()
            {
                try
                {
                    Instances.Dispose();
                }
                finally
                {
                    OnlineService.Dispose();
                    Directory.Delete(_folder, true);
                }

                return Task.CompletedTask;
            }

            private void Prepare()
            {
                var port = UpdateServiceTests.FreePort();
                OnlineService = new OnlineServiceProcess(_folder, $"http://127.0.0.1:{port}/", $"http://{Instances.HostAddress}:{port}/");
                Instances.Main.Settings["OnlineServiceAddress"] = OnlineService.Address;
                Instances.Main.Settings["DownloadCentreAddress"] = OnlineService.DownloadCentreAddress;
                Instances.Slave.Settings["OnlineServiceAddress"] = OnlineService.Address;
                Instances.Slave.Settings["DownloadCentreAddress"] = OnlineService.Address;
                Directory.CreateDirectory(Path.Combine(Instances.Slave.Folder, "data"));
                File.WriteAllText(Path.Combine(Instances.Slave.Folder, "data", "settings.json"), "{\"UseMainAsProxy\":true}");

                using (var file = File.Create(Path.Combine(OnlineService.Catalogue, BigGpackFile)))
                {
                    file.SetLength(32 << 20);
                }

                var catalogue = JObject.Parse(File.ReadAllText(Path.Combine(OnlineService.Catalogue, "catalogue.json")));
                ((JArray)catalogue["Gpacks"]).Add(JObject.FromObject(new
                {
                    Id = BigGpack, ProductId = "49116ED7-57CB-49E7-A140-3C558E5AA6C2", Name = "DoorPlugin-9.0.0", Version = "9.0.0", Type = "Plugin", File = BigGpackFile
                }));
                File.WriteAllText(Path.Combine(OnlineService.Catalogue, "catalogue.json"), catalogue.ToString());
            }
        }
    }

    /// <summary>
    /// A download centre that is down: the update service's download centre does not answer, while
    /// the online service still gives its gpacks.
    /// </summary>
    public class PeersDownloadCentreDownTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PeersDownloadCentreDownTests-" + Guid.NewGuid());
        private readonly OnlineServiceProcess _onlineService;
        private readonly ServiceProcess _service;

        public PeersDownloadCentreDownTests()
        {
            _onlineService = new OnlineServiceProcess(_folder, $"http://127.0.0.1:{UpdateServiceTests.FreePort()}/");
            _service = new ServiceProcess(_folder);
            _service.Settings["OnlineServiceAddress"] = _onlineService.Address;
            _service.Settings["DownloadCentreAddress"] = $"http://127.0.0.1:{UpdateServiceTests.FreePort()}/";
        }

        public void Dispose()
        {
            _service.Dispose();
            _onlineService.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task NoDiskSpaceIsKnownAndThePeersDownloadFails()
        {
            await _onlineService.StartAsync();
            await _service.StartAsync();

            Assert.False(await PeersTests.PostAsync<bool>(_service.Client, "api/v1/Proxy/HasDiskSpace", _onlineService.DownloadCentreAddress + "packages/door-plugin-1.2.0.zip"));
            var id = await PeersTests.RequestDownloadAsync(_service.Client, "api/v1/Proxy/DownloadRequests", new { GpackId = 1102 }, "peer-gus");
            Assert.Equal(4, (await PeersTests.WaitForDownloadAsync(_service.Client, $"api/v1/Proxy/DownloadRequests/{id}"))["State"]["Status"].Value<int>());
            Assert.False(File.Exists(Path.Combine(_folder, "data", "gpacks", "door-plugin-1.2.0.zip")));
        }
    }
}
