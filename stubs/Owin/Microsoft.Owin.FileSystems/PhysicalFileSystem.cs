// Stand-in for Microsoft.Owin.FileSystems.PhysicalFileSystem (the OWIN libraries are not served here): a
// folder whose files and sub-folders the file server may hand out, nothing outside it.
using System;
using System.IO;

namespace Microsoft.Owin.FileSystems
{
    public class PhysicalFileSystem
    {
        public PhysicalFileSystem(string root)
        {
            Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, root));
        }

        public string Root { get; }

        /// <summary>The full path of <paramref name="subpath"/> ("/a/b.txt") under the root, or null when it leaves the root.</summary>
        public string MapPath(string subpath)
        {
            var root = Root.TrimEnd(Path.DirectorySeparatorChar);
            var fullPath = Path.GetFullPath(root + Path.DirectorySeparatorChar + (subpath ?? string.Empty).TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            var inside = fullPath.Equals(root, StringComparison.Ordinal) || fullPath.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
            return inside ? fullPath.TrimEnd(Path.DirectorySeparatorChar) : null;
        }
    }
}
