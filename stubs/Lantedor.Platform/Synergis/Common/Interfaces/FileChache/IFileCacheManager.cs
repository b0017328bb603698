// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.FileChache.IFileCacheManager; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.FileChache
{
    /// <summary>
    /// The files (icons, images...) the directory keeps by id.
    /// </summary>
    public partial interface IFileCacheManager
    {
        FileCacheInfo GetFile(Guid fileId);
    }
}
