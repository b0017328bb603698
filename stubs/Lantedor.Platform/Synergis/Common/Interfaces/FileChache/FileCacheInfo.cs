// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.FileChache.FileCacheInfo; the host is not shipped.
using System.Drawing;

namespace Lantedor.Synergis.Common.Interfaces.FileChache
{
    /// <summary>
    /// A file of the file cache.
    /// </summary>
    public class FileCacheInfo
    {
        /// <summary>
        /// The file read as an image; this stand-in holds no file and gives null.
        /// </summary>
        public Image GetImage()
        {
            return null;
        }
    }
}
