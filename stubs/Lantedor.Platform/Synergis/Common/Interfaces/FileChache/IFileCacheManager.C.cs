// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.FileChache.IFileCacheManager; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.FileChache
{
    public partial interface IFileCacheManager
    {
        /// <summary>
        /// Stores the file for the owner; the id of the stored file.
        /// </summary>
        Guid SetFile(Guid ownerId, byte[] data, string name, string category);
    }
}
