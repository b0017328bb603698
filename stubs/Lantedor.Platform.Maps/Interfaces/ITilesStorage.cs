// Stand-in for the map module's own Lantedor.Platform.Maps.Interfaces.ITilesStorage, which was not shipped with the part.
using System.IO;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// The storage of map tiles, by file name.
    /// </summary>
    public interface ITilesStorage
    {
        bool Exists(string name);

        Stream GetStream(string name, FileAccess access);
    }
}
