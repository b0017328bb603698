// Stand-in for Microsoft.Owin.StaticFiles.FileServerOptions and StaticFileOptions (the OWIN libraries are not
// served here): which URL path serves which folder, with or without directory listings.
using Microsoft.Owin.FileSystems;

namespace Microsoft.Owin.StaticFiles
{
    public class FileServerOptions
    {
        public PathString RequestPath { get; set; }

        public PhysicalFileSystem FileSystem { get; set; }

        public bool EnableDirectoryBrowsing { get; set; }

        public StaticFileOptions StaticFileOptions { get; } = new StaticFileOptions();
    }

    public class StaticFileOptions
    {
        /// <summary>Serves files whose extension has no known content type, as application/octet-stream.</summary>
        public bool ServeUnknownFileTypes { get; set; }
    }
}
