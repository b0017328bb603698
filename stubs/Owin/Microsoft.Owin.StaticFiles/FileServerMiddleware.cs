// Stand-in for the OWIN libraries' static file and directory browser middlewares (not served here): answers a
// GET or HEAD under the options' request path with the file, or the folder's listing, of the file system.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.Owin.StaticFiles
{
    internal class FileServerMiddleware : OwinMiddleware
    {
        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".css", "text/css" }, { ".js", "application/javascript" },
            { ".json", "application/json" }, { ".map", "application/json" }, { ".xml", "text/xml" }, { ".txt", "text/plain" },
            { ".csv", "text/csv" }, { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" }, { ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".woff", "font/woff" },
            { ".woff2", "font/woff2" }, { ".ttf", "font/ttf" }, { ".eot", "application/vnd.ms-fontobject" }, { ".zip", "application/zip" },
        };

        private readonly FileServerOptions _options;

        public FileServerMiddleware(OwinMiddleware next, FileServerOptions options)
            : base(next)
        {
            _options = options;
        }

        public override Task Invoke(IOwinContext context)
        {
            var request = context.Request;
            PathString subpath;
            if ((request.Method != "GET" && request.Method != "HEAD") || !request.Path.StartsWithSegments(_options.RequestPath, out subpath))
            {
                return Next.Invoke(context);
            }

            var fullPath = _options.FileSystem.MapPath(subpath.Value);
            if (fullPath != null && File.Exists(fullPath))
            {
                string contentType;
                if (!ContentTypes.TryGetValue(Path.GetExtension(fullPath), out contentType))
                {
                    if (!_options.StaticFileOptions.ServeUnknownFileTypes)
                    {
                        return Next.Invoke(context);
                    }

                    contentType = "application/octet-stream";
                }

                return SendFileAsync(context, fullPath, contentType);
            }

            if (fullPath != null && _options.EnableDirectoryBrowsing && Directory.Exists(fullPath))
            {
                return SendListingAsync(context, fullPath, request.PathBase.Value + request.Path.Value);
            }

            return Next.Invoke(context);
        }

        private static async Task SendFileAsync(IOwinContext context, string fullPath, string contentType)
        {
            var response = context.Response;
            var file = new FileInfo(fullPath);
            response.StatusCode = 200;
            response.ContentType = contentType;
            response.ContentLength = file.Length;
            response.Headers["Last-Modified"] = new[] { file.LastWriteTimeUtc.ToString("r", CultureInfo.InvariantCulture) };
            if (context.Request.Method == "HEAD")
            {
                return;
            }

            using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read, 81920, true))
            {
                await stream.CopyToAsync(response.Body, 81920).ConfigureAwait(false);
            }
        }

        private static Task SendListingAsync(IOwinContext context, string fullPath, string requestPath)
        {
            var basePath = requestPath.TrimEnd('/') + "/";
            var title = WebUtility.HtmlEncode(basePath);
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(title).Append("</title></head><body><h1>")
                .Append(title).Append("</h1><table><tr><th>Name</th><th>Size</th><th>Last modified</th></tr>");
            var directory = new DirectoryInfo(fullPath);
            foreach (var entry in directory.GetDirectories().OrderBy(d => d.Name).Cast<FileSystemInfo>().Concat(directory.GetFiles().OrderBy(f => f.Name)))
            {
                var name = entry is DirectoryInfo ? entry.Name + "/" : entry.Name;
                var size = entry is FileInfo file ? file.Length.ToString(CultureInfo.InvariantCulture) : string.Empty;
                html.Append("<tr><td><a href=\"").Append(WebUtility.HtmlEncode(basePath + Uri.EscapeDataString(entry.Name) + (entry is DirectoryInfo ? "/" : string.Empty)))
                    .Append("\">").Append(WebUtility.HtmlEncode(name)).Append("</a></td><td>").Append(size).Append("</td><td>")
                    .Append(entry.LastWriteTimeUtc.ToString("r", CultureInfo.InvariantCulture)).Append("</td></tr>");
            }

            html.Append("</table></body></html>");
            var bytes = Encoding.UTF8.GetBytes(html.ToString());
            var response = context.Response;
            response.StatusCode = 200;
            response.ContentType = "text/html; charset=utf-8";
            response.ContentLength = bytes.Length;
            return context.Request.Method == "HEAD" ? Task.FromResult(0) : response.Body.WriteAsync(bytes, 0, bytes.Length);
        }
    }
}
