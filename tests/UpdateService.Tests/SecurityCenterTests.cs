/*
 * Exercises the update service's Security Center routes, notifications, diagnostics and debug-key
 * routes over HTTP, each test with its own temporary folder for the service and the online
 * service. Tests that need an online check start the online service themselves. StartSignedInAsync
 * starts the service, initialises the main password and puts a bearer token on the shared client.
 * That token comes from the normal sign-in, or from the debug sign-in when a debug key is given.
 * SendWithWebTokenAsync authenticates with a Base64 "user@directory" header instead of a token.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.Common.Resources;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The Security Center integration, the notifications and diagnostics, and the debug sign-in
    /// with its test routes, through the update service as its start command runs it; the online
    /// service stand-in (stubs/OnlineService) where an online check must succeed, and the SDK
    /// stand-in's directory, which takes a web token "user@directory" in Base64 as given to that
    /// user.
    /// </summary>
    public class SecurityCenterTests : IDisposable
    {
        private const string Password = "Secret-123";
        /// <summary>
        /// Sent by DebugSignInAsync as a header and by the test routes as the token query value; a
        /// sign-in should only succeed when the service's settings hold this same key.
        /// </summary>
        private const string DebugApiKey = "debug-key-42";
        private const string DoorPlugin = "49116ed7-57cb-49e7-a140-3c558e5aa6c2";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "SecurityCenterTests-" + Guid.NewGuid());
        private readonly OnlineServiceProcess _onlineService;
        private readonly ServiceProcess _service;
        /// <summary>
        /// This is the service's own client, so a bearer header set on it lasts for the rest of the
        /// test.
        /// </summary>
        private readonly HttpClient _client;

        public SecurityCenterTests()
        {
            _onlineService = new OnlineServiceProcess(_folder);
            _service = new ServiceProcess(_folder);
            _service.Settings["OnlineServiceAddress"] = _onlineService.Address;
            _service.Settings["DownloadCentreAddress"] = _onlineService.Address;
            _client = _service.Client;
        }

        public void Dispose()
        {
            _service.Dispose();
            _onlineService.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task SecurityCenterTokenOfTheDirectorySignsInUnlessTheIntegrationIsDisabled()
        {
            // The online service is not started here; only the web token decides the answer.
            await _service.StartAsync();

            var accepted = await SendWithWebTokenAsync("admin@127.0.0.1");
            var refused = await SendWithWebTokenAsync("admin@another-directory");
            // After the installation report turns the integration off, the token that was accepted
            // before is refused with a different message.
            await PostJsonAsync("api/v4/Master/ScInstallationComplete", new { IsScGusIntegrationEnabled = false });
            var disabled = await SendWithWebTokenAsync("admin@127.0.0.1");

            Assert.Equal(HttpStatusCode.NoContent, accepted.StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            Assert.Equal(CommonResources.STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS, JToken.Parse(await refused.Content.ReadAsStringAsync()).Value<string>());
            Assert.Equal(HttpStatusCode.Unauthorized, disabled.StatusCode);
            Assert.Equal(CommonResources.STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED, JToken.Parse(await disabled.Content.ReadAsStringAsync()).Value<string>());
        }

        [Fact]
        public async Task InstallationCompleteIsRecordedAndTheLicenceRefreshRefused()
        {
            await _onlineService.StartAsync();
            await StartSignedInAsync(null);
            // This is read before the report: key "8" holds the invalid-credentials message, and
            // after the report the object must be empty.
            var credentialsBefore = await GetJsonAsync<JObject>("Web/Master/AreScCredentialsValid");

            // With CheckForUpdates false, automatic updates are expected to be off in the
            // settings. The licence is not refreshed, so LatestLicenseRefresh is null and the
            // single log file says so.
            var complete = await PostJsonAsync("api/v4/Master/ScInstallationComplete", new { IsPasswordSet = true, Password = "server-admin", CheckForUpdates = false });

            Assert.Equal(HttpStatusCode.NoContent, complete.StatusCode);
            Assert.Equal(CommonResources.STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS, credentialsBefore["8"].Value<string>());
            Assert.Empty(await GetJsonAsync<JObject>("Web/Master/AreScCredentialsValid"));
            Assert.False((await GetJsonAsync<JObject>("api/v5/settings"))["EnableAutomaticUpdates"].Value<bool>());
            Assert.Equal(JTokenType.Null, (await GetJsonAsync<JToken>("api/v1/LatestLicenseRefresh")).Type);
            // Single also requires that the data Logs folder holds exactly one file.
            Assert.Contains("The licence was not refreshed", File.ReadAllText(Directory.GetFiles(Path.Combine(_folder, "data", "Logs")).Single()));
        }

        [Fact]
        public async Task NotificationsTellTheUpdateThatTheOnlineCheckFound()
        {
            _service.RegisterProduct(DoorPlugin, "Lantedor Door Plugin", "1.1.0");
            await _onlineService.StartAsync();
            await StartSignedInAsync(null);
            // Before the refresh there are no notifications; after it, the one update found for
            // 1.1.0 is reported with version 1.2.0.
            var before = await GetJsonAsync<JArray>("api/v1/Notifications");

            await PostJsonAsync("api/v5/product-updates/refresh", null);

            Assert.Empty(before);
            Assert.Equal("1.2.0", Assert.Single(await GetJsonAsync<JArray>("api/v1/Notifications"))["Version"].Value<string>());
        }

        [Fact]
        public async Task DiagnosticsAndAlertsReportAMainServiceThatIsDown()
        {
            // The diagnostic and alert code for the main service, with the Type and Level values
            // expected for it.
            const int mainGus = 200004, error = 2, critical = 1;
            await StartSignedInAsync(null);
            var asMain = await GetJsonAsync<JArray>("api/v1/Diagnostics");

            // The name of a machine that no one has (.invalid) makes this service its slave.
            await _client.PutAsync("Web/Settings/Save", Json(new { MasterConnectionString = "main-gus.invalid" }));

            // Acting as its own main, the service reports no such diagnostic. Once it points at a
            // main it cannot reach, the diagnostic appears with the error type and the home alerts
            // list it at the critical level.
            Assert.DoesNotContain(asMain, diagnostic => diagnostic["Code"].Value<int>() == mainGus);
            Assert.Equal(error, (await GetJsonAsync<JArray>("api/v1/Diagnostics")).Single(diagnostic => diagnostic["Code"].Value<int>() == mainGus)["Type"].Value<int>());
            Assert.Equal(critical, (await GetJsonAsync<JArray>("Web/Home/Alerts")).Single(alert => alert["Id"].Value<int>() == mainGus)["Level"].Value<int>());
        }

        [Theory]
        [InlineData(DebugApiKey, true)]
        [InlineData(null, false)]
        public async Task DebugSignInNeedsTheKeyOfTheSettingsFile(string setting, bool granted)
        {
            // The null case leaves DebugApiKey out of the settings, so a debug sign-in that still
            // sends the key must be refused.
            if (setting != null)
            {
                _service.Settings["DebugApiKey"] = setting;
            }

            await _service.StartAsync();
            await PostJsonAsync("api/v5/settings/initialize-main-password", new { Password, SecurityCenterUsername = "admin", SecurityCenterPassword = "" });
            var token = await DebugSignInAsync();

            Assert.Equal(granted, token != null);
            if (granted)
            {
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                // The test routes take the key again as a query value; the state route is expected
                // to answer the number 1.
                Assert.Equal(1, (await GetJsonAsync<JToken>($"api/v1/Test/Service/State?token={DebugApiKey}")).Value<int>());
            }
        }

        [Fact]
        public async Task DisableInternetFailsTheNextOnlineCheckUntilEnabled()
        {
            await _onlineService.StartAsync();
            await StartSignedInAsync(DebugApiKey);

            // The key is posted as the JSON body. While internet is disabled, the updates route
            // answers 500 with the connect message; after enabling it again, the same route
            // succeeds.
            await PostJsonAsync("api/v1/Test/DisableInternet", DebugApiKey);
            var cut = await _client.GetAsync($"api/v1/Test/Updates?token={DebugApiKey}");
            await PostJsonAsync("api/v1/Test/EnableInternet", DebugApiKey);
            var restored = await _client.GetAsync($"api/v1/Test/Updates?token={DebugApiKey}");

            Assert.Equal(HttpStatusCode.InternalServerError, cut.StatusCode);
            Assert.Equal(CommonResources.CannotConnectToServer, await cut.Content.ReadAsStringAsync());
            Assert.True(restored.IsSuccessStatusCode);
        }

        /// <summary>
        /// The update service with its main password set, signed in (with the debug key given,
        /// which the settings file then sets).
        /// </summary>
        private async Task StartSignedInAsync(string debugApiKey)
        {
            if (debugApiKey != null)
            {
                _service.Settings["DebugApiKey"] = debugApiKey;
            }

            await _service.StartAsync();
            await PostJsonAsync("api/v5/settings/initialize-main-password", new { Password, SecurityCenterUsername = "admin", SecurityCenterPassword = "" });
            // With a debug key the token comes from the debug sign-in, otherwise from the normal
            // sign-in with the password.
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", debugApiKey == null ? await _service.SignInAsync(Password) : await DebugSignInAsync());
        }

        private async Task<string> DebugSignInAsync()
        {
            // A password grant posted as a form body to the Token route, with the debug key as a
            // header.
            var request = new HttpRequestMessage(HttpMethod.Post, "Token") { Content = new StringContent($"grant_type=password&username=admin&password={Password}", Encoding.UTF8, "application/x-www-form-urlencoded") };
            request.Headers.Add("DebugApiKey", DebugApiKey);
            var response = await _client.SendAsync(request);
            // A failing status gives null rather than an exception, which the debug sign-in theory
            // relies on to check refusal.
            return response.IsSuccessStatusCode ? JObject.Parse(await response.Content.ReadAsStringAsync())["access_token"].Value<string>() : null;
        }

        /// <summary>
        /// The installer's report of a Security Center installation, which the Security Center
        /// installer privilege allows.
        /// </summary>
        private Task<HttpResponseMessage> SendWithWebTokenAsync(string userAtDirectory)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "api/v1/Master/ScInstallationComplete");
            request.Headers.Add("SecurityCenterWebToken", Convert.ToBase64String(Encoding.UTF8.GetBytes(userAtDirectory)));
            return _client.SendAsync(request);
        }

        private async Task<T> GetJsonAsync<T>(string path) where T : JToken
        {
            // The cast fails when the body parses to another token kind than T.
            return (T)JToken.Parse(await _client.GetStringAsync(path));
        }

        private Task<HttpResponseMessage> PostJsonAsync(string path, object body)
        {
            return _client.PostAsync(path, Json(body));
        }

        private static StringContent Json(object body)
        {
            // A null body serializes to the JSON literal null.
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
    }
}
