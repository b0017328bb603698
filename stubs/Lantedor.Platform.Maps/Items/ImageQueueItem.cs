// Stand-in for the map module's own Lantedor.Platform.Maps.Items.ImageQueueItem, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// An image extracted for a map object.
    /// </summary>
    public class ImageQueueItem : EventArgs
    {
    }
}
