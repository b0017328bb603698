// Stand-in for the online update service and its download centre (the maker's servers, not to be had), written
// from 002's calls: the routes, verbs and bodies of AuthenticationProxy, UpdateWebProxy, BlobProxy and NetworkProxy,
// and the error bodies (RequestErrorDetail: Message, ErrorCode) that UpdateWebService and ProxyBase read. It serves
// a catalogue folder over HttpListener; the Security Center licence upgrade and refresh, a licence server's work,
// are always refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;

namespace OnlineService
{
    public class OnlineServer : IDisposable
    {
        private const string ClientId = "gus-agent";

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

        private readonly Catalogue _catalogue;
        private readonly Uri _downloadCentreAddress;
        private readonly Uri[] _addresses;
        private readonly Tokens _tokens;
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<JObject> _installationResults = new List<JObject>();

        public OnlineServer(Catalogue catalogue, Uri onlineServiceAddress, Uri downloadCentreAddress)
        {
            _catalogue = catalogue;
            _downloadCentreAddress = downloadCentreAddress;
            _addresses = new[] { onlineServiceAddress, downloadCentreAddress }.Distinct().ToArray();
            _tokens = new Tokens(TimeSpan.FromSeconds(catalogue.TokenLifetime));
            foreach (var address in _addresses)
            {
                _listener.Prefixes.Add(address.AbsoluteUri);
            }
        }

        public static string ServiceVersion => typeof(OnlineServer).Assembly.GetName().Version.ToString();

        public void Start()
        {
            _listener.Start();
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            try
            {
                status = Route(context, request.HttpMethod.ToUpperInvariant(), GetRoute(request.Url));
            }
            catch (JsonException exception)
            {
                status = Write(context.Response, 400, new { Message = exception.Message, ErrorCode = 0 });
            }
            catch (Exception exception)
            {
                status = Write(context.Response, 500, new { Message = exception.Message, ErrorCode = 0 });
            }

            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {request.Url.PathAndQuery} {status}");
        }

        /// <summary>
        /// The path below the address it came to (both addresses take every route), unescaped, without the
        /// trailing slash.
        /// </summary>
        private string GetRoute(Uri url)
        {
            var address = _addresses.Where(x => x.Port == url.Port && url.AbsolutePath.StartsWith(x.AbsolutePath, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(x => x.AbsolutePath.Length)
                .FirstOrDefault();
            var path = address == null ? url.AbsolutePath : url.AbsolutePath.Substring(address.AbsolutePath.Length);
            return Uri.UnescapeDataString(path.Trim('/'));
        }

        private int Route(HttpListenerContext context, string method, string route)
        {
            var response = context.Response;
            var path = route.ToLowerInvariant();

            // The online service's and download centre's versions, and the root that a connection check reaches.
            if (method == "GET" && (path == "api/version" || path == "version" || path == string.Empty))
            {
                return WriteText(response, 200, ServiceVersion);
            }

            // The download centre's package files.
            if ((method == "GET" || method == "HEAD") && path.StartsWith("packages/"))
            {
                return ServePackage(response, method, route.Substring("packages/".Length));
            }

            if (method == "POST" && path == "api/v4/authenticate")
            {
                var body = ReadBody<JObject>(context.Request);
                var systemId = (string)body["SecurityCenterSystemId"] ?? string.Empty;
                if ((string)body["ClientId"] != ClientId || (_catalogue.Systems != null && !_catalogue.Systems.Contains(systemId, StringComparer.OrdinalIgnoreCase)))
                {
                    return Write(response, 401, new { Message = $"No token for system '{systemId}'.", ErrorCode = 0 });
                }

                return Write(response, 200, _tokens.Issue(systemId));
            }

            if (method == "POST" && path == "api/v4/refreshtoken")
            {
                var body = ReadBody<JObject>(context.Request);
                var token = (string)body["ClientId"] == ClientId ? _tokens.Refresh((string)body["RefreshToken"]) : null;
                return token == null ? Write(response, 400, new { Message = "Refresh token has expired.", ErrorCode = 0 }) : Write(response, 200, token);
            }

            if (method == "GET" && path == "api/v2/updates/installationresults")
            {
                lock (_installationResults)
                {
                    return Write(response, 200, _installationResults);
                }
            }

            // Everything else of the online service takes a bearer token.
            var tokenSystemId = _tokens.Check(context.Request.Headers["Authorization"]);
            if (tokenSystemId == null)
            {
                return Write(response, 401, new { Message = "Authorization has been denied for this request.", ErrorCode = 0 });
            }

            switch (method + " " + path)
            {
                case "POST api/v5/updates/getsoftwareupdates":
                    return GetSoftwareUpdates(response, tokenSystemId, ReadBody<UpdatesRequest>(context.Request));
                case "POST api/v4/updates/getvalidupdates":
                    return GetValidUpdates(response, tokenSystemId, context.Request);
                case "GET api/v4/updates/products":
                    var isInternal = bool.TryParse(context.Request.QueryString["isInternal"], out var value) && value;
                    return Write(response, 200, _catalogue.Products.Where(x => isInternal || !x.Internal)
                        .Select(x => new { x.Id, x.Regex, x.Name, x.HiddenFromUI }));
                case "GET api/v4/productreleases":
                    return Write(response, 200, _catalogue.Products.SelectMany(x => x.Releases.Select(y => new { ProductId = x.Id, y.Version, y.Name })));
                case "POST api/v4/updates/getgpacks":
                    var gpacksRequest = ReadBody<JObject>(context.Request);
                    var ids = gpacksRequest["Ids"]?.ToObject<int[]>() ?? new int[0];
                    var isTestUnit = (bool?)gpacksRequest["IsTestUnit"] ?? false;
                    return Write(response, 200, _catalogue.Gpacks.Where(x => ids.Contains(x.Id) && (isTestUnit || !x.TestUnitsOnly)).Select(ToGpack));
                case "POST api/v2/updates/installationresults":
                    return RecordInstallationResult(response, tokenSystemId, ReadBody<JObject>(context.Request));
                case "POST api/v2/systems/upgradelicense":
                    return Write(response, 403, new { Message = "Licence upgrades are not granted here.", ErrorCode = 0 });
                case "POST api/v2/systems/refreshlicense":
                    return Write(response, 503, new { Message = "Licence refresh is not supported for this system.", ErrorCode = 0 });
                default:
                    return Write(response, 404, new { Message = $"No route {method} {route}.", ErrorCode = 0 });
            }
        }

        #region Updates

        /// <summary>
        /// The gpacks newer than the reported products' versions, with the prerequisites they lack, the update
        /// service's own in ApplicationContent, and an alert for each update held back by a missing product.
        /// </summary>
        private int GetSoftwareUpdates(HttpListenerResponse response, string tokenSystemId, UpdatesRequest request)
        {
            if (!SameSystem(tokenSystemId, request.SecurityCenterSystemId))
            {
                return Write(response, 403, new { Message = "The token is another system's.", ErrorCode = 0 });
            }

            var installed = GetInstalledVersions(request.Products);
            var updates = SelectUpdates(request.Products, installed, request, out var alerts);
            if (request.SelectedUpdateIds?.Any() == true)
            {
                updates.RemoveAll(x => !request.SelectedUpdateIds.Contains(x.Id));
            }

            // The prerequisites that the machine lacks, theirs too (the list grows while it is read).
            for (var i = 0; i < updates.Count; i++)
            {
                var prerequisite = updates[i].Prerequisite is int id ? _catalogue.FindGpack(id) : null;
                if (prerequisite != null && !updates.Contains(prerequisite)
                    && !(installed.TryGetValue(prerequisite.ProductId, out var version) && version >= ParseVersion(prerequisite.Version)))
                {
                    updates.Add(prerequisite);
                }
            }

            var application = updates.Where(x => x.Type == UpdateType.LantedorUpdateService).OrderByDescending(x => ParseVersion(x.Version)).FirstOrDefault();
            updates.RemoveAll(x => x.Type == UpdateType.LantedorUpdateService);
            return Write(response, 200, new
            {
                GeneratedDate = DateTime.UtcNow,
                Updates = updates.Select(ToUpdate),
                ApplicationContent = application == null ? null : new
                {
                    GpackId = application.Id,
                    DownloadUrl = GetDownloadUrl(application),
                    application.ReleaseNotesUrl,
                    Application = new { application.Hash, application.Name, application.Version, application.ProductId },
                    application.IsUpdateRequired,
                    FileSize = application.Size
                },
                CompatibilityAlerts = alerts
            });
        }

        /// <summary>
        /// The updates valid for the reported products (newer, and with the products they need among the
        /// reported and compatibility products). Refused with 400 and ErrorCode 1 without a system id, 2 for a
        /// system that the support team manages, 3 for a product list that is empty or names an unknown product
        /// or no version.
        /// </summary>
        private int GetValidUpdates(HttpListenerResponse response, string tokenSystemId, HttpListenerRequest httpRequest)
        {
            UpdatesRequest request;
            try
            {
                request = ReadBody<UpdatesRequest>(httpRequest);
            }
            catch (JsonException)
            {
                request = null;
            }

            if (request != null && string.IsNullOrWhiteSpace(request.SystemId))
            {
                return Write(response, 400, new { Message = "No system id.", ErrorCode = 1 });
            }

            if (request != null && _catalogue.SupportManagedSystems.Contains(request.SystemId, StringComparer.OrdinalIgnoreCase))
            {
                return Write(response, 400, new { Message = "The updates of this system are managed by the support team.", ErrorCode = 2 });
            }

            if (request?.Products == null || !request.Products.Any()
                || request.Products.Any(x => ParseVersion(x.Version) == null || _catalogue.Products.All(y => y.Id != x.Id)))
            {
                return Write(response, 400, new { Message = "Invalid product list.", ErrorCode = 3 });
            }

            if (!SameSystem(tokenSystemId, request.SystemId))
            {
                return Write(response, 403, new { Message = "The token is another system's.", ErrorCode = 0 });
            }

            var installed = GetInstalledVersions(request.Products.Concat(request.CompatibilityProducts ?? new List<ReportedProduct>()));
            var updates = SelectUpdates(request.Products, installed, request, out _);
            return Write(response, 200, updates.Where(x => x.Type != UpdateType.LantedorUpdateService).Select(ToUpdate));
        }

        private List<CatalogueGpack> SelectUpdates(IEnumerable<ReportedProduct> products, IDictionary<Guid, Version> installed, UpdatesRequest request, out List<object> alerts)
        {
            var isTestUnit = request.MachineInformation?.IsTestUnit ?? false;
            var updates = new List<CatalogueGpack>();
            alerts = new List<object>();
            foreach (var product in products ?? new List<ReportedProduct>())
            {
                var version = ParseVersion(product.Version);
                var newer = _catalogue.Gpacks
                    .Where(x => x.ProductId == product.Id && version != null && ParseVersion(x.Version) > version)
                    .Where(x => isTestUnit || !x.TestUnitsOnly)
                    .Where(x => request.IncludeSecurityCenterUpdates || (x.Type != UpdateType.SecurityCenterSr && x.Type != UpdateType.SecurityCenterCu))
                    .OrderBy(x => ParseVersion(x.Version));
                foreach (var gpack in newer.Where(x => !updates.Contains(x)))
                {
                    var missing = gpack.Compatibility.FirstOrDefault(x => !(installed.TryGetValue(x.ProductId, out var other) && other >= ParseVersion(x.MinimumVersion)));
                    if (missing == null)
                    {
                        updates.Add(gpack);
                        continue;
                    }

                    alerts.Add(new { Message = $"{GetProductName(gpack.ProductId)} {gpack.Version} needs {GetProductName(missing.ProductId)} {missing.MinimumVersion} or later.", Severity = "Warning" });
                }
            }

            return updates;
        }

        private static IDictionary<Guid, Version> GetInstalledVersions(IEnumerable<ReportedProduct> products)
        {
            return (products ?? new List<ReportedProduct>())
                .Where(x => ParseVersion(x.Version) != null)
                .GroupBy(x => x.Id)
                .ToDictionary(x => x.Key, x => x.Max(y => ParseVersion(y.Version)));
        }

        private string GetProductName(Guid id) => _catalogue.Products.FirstOrDefault(x => x.Id == id)?.Name ?? id.ToString();

        /// <summary>A token names its system; a request that names another one is refused.</summary>
        private static bool SameSystem(string tokenSystemId, string requestSystemId)
        {
            return string.IsNullOrEmpty(tokenSystemId) || string.IsNullOrEmpty(requestSystemId) || string.Equals(tokenSystemId, requestSystemId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A version with its missing parts as 0 (1.1 is 1.1.0.0), or null.</summary>
        private static Version ParseVersion(string text)
        {
            return System.Version.TryParse(text, out var version) ? new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0)) : null;
        }

        private object ToUpdate(CatalogueGpack gpack)
        {
            var prerequisite = gpack.Prerequisite is int id ? _catalogue.FindGpack(id) : null;
            return new
            {
                gpack.Id,
                gpack.Hash,
                gpack.Name,
                gpack.DisplayName,
                gpack.Version,
                gpack.Type,
                gpack.Severity,
                DownloadUrl = GetDownloadUrl(gpack),
                gpack.ReleaseNotesUrl,
                Prerequisite = prerequisite == null ? null : new { prerequisite.Hash, prerequisite.Name },
                gpack.IsUpdateRequired,
                FileSize = gpack.Size,
                gpack.ProductId,
                InstallationInstructions = gpack.Installation
            };
        }

        private object ToGpack(CatalogueGpack gpack)
        {
            return new
            {
                GpackId = gpack.Id,
                gpack.ProductId,
                gpack.Name,
                gpack.DisplayName,
                gpack.Hash,
                DownloadUrl = GetDownloadUrl(gpack),
                GpackType = gpack.Type,
                FileSize = gpack.Size,
                gpack.Version
            };
        }

        private string GetDownloadUrl(CatalogueGpack gpack)
        {
            return new Uri(_downloadCentreAddress, "packages/" + string.Join("/", gpack.File.Split('/', '\\').Select(Uri.EscapeDataString))).AbsoluteUri;
        }

        #endregion

        private int RecordInstallationResult(HttpListenerResponse response, string systemId, JObject result)
        {
            result["SystemId"] = systemId;
            result["Received"] = DateTime.UtcNow;
            lock (_installationResults)
            {
                _installationResults.Add(result);
            }

            foreach (var item in result["ItemInstallationResults"] ?? new JArray())
            {
                Console.WriteLine($"Installation result of system '{systemId}': gpack {item["GpackId"]} {item["GpackName"]} {item["InitialVersion"]} -> {item["UpdateVersion"]}: {item["State"]}");
            }

            return Write(response, 200, true);
        }

        private int ServePackage(HttpListenerResponse response, string method, string file)
        {
            var gpack = _catalogue.FindGpackByFile(file.Replace('\\', '/'));
            var path = gpack == null ? null : _catalogue.GetFilePath(gpack);
            if (path == null || !File.Exists(path))
            {
                return Write(response, 404, new { Message = $"No package {file}.", ErrorCode = 0 });
            }

            response.StatusCode = 200;
            response.ContentType = "application/octet-stream";
            using (var stream = File.OpenRead(path))
            {
                response.ContentLength64 = stream.Length;
                if (method == "GET")
                {
                    stream.CopyTo(response.OutputStream);
                }
            }

            response.Close();
            return 200;
        }

        private static T ReadBody<T>(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), JsonSettings) ?? throw new JsonSerializationException("No request body.");
            }
        }

        private static int Write(HttpListenerResponse response, int status, object body)
        {
            response.ContentType = "application/json; charset=utf-8";
            return WriteBytes(response, status, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body, JsonSettings)));
        }

        private static int WriteText(HttpListenerResponse response, int status, string text)
        {
            response.ContentType = "text/plain; charset=utf-8";
            return WriteBytes(response, status, Encoding.UTF8.GetBytes(text));
        }

        private static int WriteBytes(HttpListenerResponse response, int status, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
            return status;
        }

        /// <summary>What GetUpdatesRequest and GetValidUpdatesRequest send (the members read here).</summary>
        private class UpdatesRequest
        {
            public string SecurityCenterSystemId { get; set; }

            public string SystemId { get; set; }

            public MachineInformation MachineInformation { get; set; }

            public List<ReportedProduct> Products { get; set; }

            public List<ReportedProduct> CompatibilityProducts { get; set; }

            public bool IncludeSecurityCenterUpdates { get; set; }

            public List<int> SelectedUpdateIds { get; set; }
        }

        private class MachineInformation
        {
            public bool IsTestUnit { get; set; }
        }

        private class ReportedProduct
        {
            public Guid Id { get; set; }

            public string Version { get; set; }
        }
    }
}
