/*
 * Starts the real service as a child process and drives it over its HTTPS client, as a caller
 * would. Each test instance gets its own temporary folder and ServiceProcess, and Dispose stops
 * the service and removes both. The single test runs in a fixed order: first-run password rules,
 * the one-time main password, sign-in, settings writes, a stop and restart on the same data
 * folder, and checks that the writes survived. Its small helpers post JSON, assert the status and
 * parse the answer, so each step stays one line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Api;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The update service as its start command runs it (mono TelroTo.Service.exe with a settings
    /// file), on free 127.0.0.1 ports with a temporary data folder, called as a client calls it.
    /// </summary>
    public class UpdateServiceTests : IDisposable
    {
        /// <summary>
        /// The main password set on first run and used for every sign-in. The test expects the
        /// policy to accept it while it refuses "short" and a string holding a control character.
        /// </summary>
        private const string Password = "Secret-123";

        /// <summary>
        /// The GUID makes the folder unique to this instance, so each test starts with a fresh data
        /// folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "UpdateServiceTests-" + Guid.NewGuid());
        private readonly ServiceProcess _service;
        private readonly HttpClient _client;

        public UpdateServiceTests()
        {
            // StartAsync saves service.config into this folder, so the folder must exist before
            // the service is started.
            Directory.CreateDirectory(_folder);
            _service = new ServiceProcess(_folder);
            _client = _service.Client;
        }

        public void Dispose()
        {
            // Disposing the service stops it and reads data/settings.json to remove the service's
            // certificate. It must therefore come before the folder, and that file, are deleted.
            _service.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task SignInAndSettingsThroughTheApiOutliveARestart()
        {
            await StartAsync("Warning");
            // A fresh data folder reports 1 here; the end of the test expects 0.
            Assert.Equal(1, (await GetJsonAsync("Web/Login/GusInitialization"))["GusInitializationType"].Value<int>());
            // No bearer token has been set yet, so the protected settings route must refuse the
            // call.
            Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("api/v5/settings")).StatusCode);

            // First run: the password policy, the wrong mode, then the main password once only.
            var tooShort = await PostJsonAsync("Web/Login/Master/InitializePassword", new { Password = "short", ConfigToolUsername = "admin", ConfigToolUserPassword = "" });
            Assert.Equal(CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH, JArray.Parse(await tooShort.Content.ReadAsStringAsync()).Single().Value<string>());
            // This Web route answers 200 OK even when it refuses the password, carrying the
            // reasons as an array of messages.
            var badCharacter = await AnswerAsync(HttpStatusCode.OK, "Web/Login/Master/InitializePassword", new { Password = "Secret\u0007123", ConfigToolUsername = "admin", ConfigToolUserPassword = "" });
            Assert.Equal(CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS, badCharacter.Single().Value<string>());
            // A weak password: 400 with 017's code from v5, 400 with the message from v1.
            foreach (var (weak, code, message) in new[]
            {
                ("short", InitializeMainPasswordErrorCode.PasswordPolicyErrorMinimumLength, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH),
                ("Secret\u0007123", InitializeMainPasswordErrorCode.PasswordPolicyErrorUseValidCharacters, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS)
            })
            {
                // v5 answers with an Errors list of numeric codes, while v1 answers with an array
                // of message strings.
                var v5 = await AnswerAsync(HttpStatusCode.BadRequest, "api/v5/settings/initialize-main-password", new { Password = weak, SecurityCenterUsername = "admin", SecurityCenterPassword = "" });
                Assert.Equal((int)code, v5["Errors"].Single()["Code"].Value<int>());
                Assert.Equal(message, (await AnswerAsync(HttpStatusCode.BadRequest, "api/v1/settings/InitializePassword", new { Password = weak, ConfigToolUsername = "admin", ConfigToolUserPassword = "" })).Single().Value<string>());
            }

            // The service keeps nothing from this call, since the main password can still be set
            // just below.
            Assert.Equal(422, (int)(await PostJsonAsync("api/v5/settings/initialize-password", new { Password, WindowsUsername = "root", WindowsPassword = "x" })).StatusCode);
            var mainPassword = new { Password, SecurityCenterUsername = "admin", SecurityCenterPassword = "" };
            Assert.Equal(HttpStatusCode.NoContent, (await PostJsonAsync("api/v5/settings/initialize-main-password", mainPassword)).StatusCode);
            // The same body sent a second time is refused, so the main password can be set once
            // only.
            Assert.Equal(422, (int)(await PostJsonAsync("api/v5/settings/initialize-main-password", mainPassword)).StatusCode);

            // SignInAsync gives null on any non-success status, so a wrong password shows up as
            // null.
            Assert.Null(await SignInAsync("Secret-124"));
            // The token goes into the shared client's default headers, so every later call is
            // authorized. It is fetched again after the restart.
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await SignInAsync(Password));
            // Both values are read back after the restart.
            Assert.Equal(HttpStatusCode.OK, (await _client.PutAsync("api/v5/settings", Json(new { SecurityCenterRestPort = 4590, EnableAutomaticUpdates = false }))).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("api/v5/settings/serviceuser")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.PutAsync("api/v5/settings/serviceuser", Json(new { Username = "nobody", Password = "x" }))).StatusCode);
            // "nobody" is refused and "root" accepted. Root is read back after the restart and
            // deleted at the end.
            Assert.Equal(HttpStatusCode.OK, (await _client.PutAsync("api/v5/settings/serviceuser", Json(new { Username = "root", Password = "x" }))).StatusCode);

            // A weak or recently used new password: 400 with the message from v1.
            foreach (var (weak, message) in new[]
            {
                ("short", CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH),
                ("Secret\u0007123", CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS),
                (Password, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD)
            })
            {
                // v1 ChangePassword answers with a single JSON string, not an array. The third
                // case reuses the current password.
                Assert.Equal(message, (await AnswerAsync(HttpStatusCode.BadRequest, "api/v1/settings/ChangePassword", new { CurrentPassword = Password, NewPassword = weak })).Value<string>());
            }

            // The product types come once each, and a save without the lists keeps them.
            var productTypes = JArray.Parse(await _client.GetStringAsync("Web/Settings/SupportedProductTypes")).Values<int>().ToList();
            // Distinct would be shorter than the list if any type came twice.
            Assert.Equal(productTypes.Distinct(), productTypes);
            // Only the peer and server lists are sent here. The next save leaves them out, and the
            // checks after it expect both to remain, with the peer identifier upper-cased.
            await _client.PutAsync("Web/Settings/Save", Json(new { PeerConfiguration = new[] { new { Identifier = "peer1" } }, ServerAddresses = new[] { new { Address = "gus.example" } } }));

            // The web page's save: a refused password change does not keep the log settings from being saved.
            var logFolder = Path.Combine(_folder, "logs2");
            // The save answers with a map from an int key to a message. Key 1 carries the
            // password-change failure, while the log settings in the same body are still saved.
            var errors = JsonConvert.DeserializeObject<Dictionary<int, string>>(await (await _client.PutAsync("Web/Settings/Save", Json(new
            {
                LogSettings = new { OverwriteSettings = true, LogPath = logFolder, Prefix = "gus-", RetentionPeriod = 7 },
                GusPasswordChange = new { CurrentPassword = Password, NewPassword = "Secret-456", NewPasswordRepeat = "Secret-789" }
            }))).Content.ReadAsStringAsync());
            Assert.Equal(CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH, errors.Single(e => e.Key == 1).Value);
            Assert.Equal("PEER1", JArray.Parse(await _client.GetStringAsync("Web/Settings/Proxy")).Single()["Identifier"].Value<string>());
            Assert.Equal("gus.example", JArray.Parse(await _client.GetStringAsync("Web/Settings/ServerAddresses")).Single()["Address"].Value<string>());
            var wrongPassword = await _client.PostAsync("api/v1/settings/ChangePassword", Json(new { CurrentPassword = "wrong-pass", NewPassword = "Secret-456" }));
            Assert.Equal(CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD, JToken.Parse(await wrongPassword.Content.ReadAsStringAsync()).Value<string>());
            // The data folder's Logs directory must hold exactly one file. The saved LogPath is
            // checked only after the restart.
            Assert.DoesNotContain("[INFO]", File.ReadAllText(Directory.GetFiles(Path.Combine(_folder, "data", "Logs")).Single()));

            // Stopping and starting again rewrites service.config but keeps the data folder, so
            // what follows tests what the service kept.
            Stop();
            await StartAsync("Info");
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await SignInAsync(Password));
            // This separate client follows no redirects, so the Location header of the plain HTTP
            // answer can be read.
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                // After a sign-in too, plain HTTP is sent to the HTTPS port of the settings file.
                Assert.Equal(_service.HttpsPort, (await http.GetAsync($"http://127.0.0.1:{_service.HttpPort}/api/v5/settings")).Headers.Location.Port);
            }

            var settings = await GetJsonAsync("api/v5/settings");
            Assert.Equal(4590, settings["SecurityCenterRestPort"].Value<int>());
            Assert.False(settings["EnableAutomaticUpdates"].Value<bool>());
            Assert.Equal(logFolder, (await GetJsonAsync("Web/Settings/Logs"))["LogPath"].Value<string>());
            // After the restart, logging at Info writes into the saved folder, with the saved
            // prefix.
            Assert.Contains("[INFO]", File.ReadAllText(Directory.GetFiles(logFolder, "gus-*.log").Single()));
            Assert.Equal("root", (await GetJsonAsync("api/v5/settings/serviceuser"))["Username"].Value<string>());
            // After the service user is deleted, the initialization type reads 0.
            Assert.Equal(HttpStatusCode.NoContent, (await _client.DeleteAsync("api/v5/settings/serviceuser")).StatusCode);
            Assert.Equal(0, (await GetJsonAsync("Web/Login/GusInitialization"))["GusInitializationType"].Value<int>());
        }

        /// <summary>
        /// Each start rewrites the whole settings file from Settings, so the log level has to be
        /// set before starting.
        /// </summary>
        private Task StartAsync(string logLevel)
        {
            _service.Settings["LogLevel"] = logLevel;
            return _service.StartAsync();
        }

        private void Stop()
        {
            _service.Stop();
        }

        private Task<string> SignInAsync(string password)
        {
            return _service.SignInAsync(password);
        }

        /// <summary>
        /// GetStringAsync throws on a non-success status, so every use of this helper also asserts
        /// success.
        /// </summary>
        private async Task<JObject> GetJsonAsync(string path)
        {
            return JObject.Parse(await _client.GetStringAsync(path));
        }

        /// <summary>
        /// The answer may be an array, an object or a bare string, so it is parsed as a JToken and
        /// callers pick the shape they expect.
        /// </summary>
        private async Task<JToken> AnswerAsync(HttpStatusCode status, string path, object body)
        {
            var response = await PostJsonAsync(path, body);
            Assert.Equal(status, response.StatusCode);
            return JToken.Parse(await response.Content.ReadAsStringAsync());
        }

        private Task<HttpResponseMessage> PostJsonAsync(string path, object body)
        {
            return _client.PostAsync(path, Json(body));
        }

        private static StringContent Json(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Listening on port 0 lets the OS choose a free loopback port; the port is read and the
        /// listener stopped, so the service can bind it.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
