// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.FileChache.IFileCacheManager; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.FileChache
{
    /// <summary>
    /// The files (icons, images...) the directory keeps by id.
    /// </summary>
    public interface IFileCacheManager
    {
        FileCacheInfo GetFile(Guid fileId);

        /// <summary>
        /// Stores the file for the owner; the id of the stored file.
        /// </summary>
        Guid SetFile(Guid ownerId, byte[] data, string name, string category);
    }
}
