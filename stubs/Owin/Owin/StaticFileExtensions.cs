// Stand-in for the OWIN libraries' UseStaticFiles/UseFileServer extensions (not served here).
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;

namespace Owin
{
    public static class StaticFileExtensions
    {
        /// <summary>Serves the files of the application folder's sub-folder named like <paramref name="requestPath"/> ("/Scripts").</summary>
        public static IAppBuilder UseStaticFiles(this IAppBuilder app, string requestPath)
        {
            var options = new FileServerOptions
            {
                RequestPath = new PathString(requestPath),
                FileSystem = new PhysicalFileSystem(requestPath.TrimStart('/')),
            };
            return app.UseFileServer(options);
        }

        public static IAppBuilder UseFileServer(this IAppBuilder app, FileServerOptions options)
        {
            return app.Use<FileServerMiddleware>(options);
        }
    }
}
