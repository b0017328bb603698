// Stand-in for the host's Lantedor.Mapping.Interface.ImageQueueItem; the host is not shipped.
using System;
using System.Windows.Media;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// An image extracted for a map object.
    /// </summary>
    public class ImageQueueItem : EventArgs
    {
        public Guid MapObjectId { get; set; }

        public ImageSource Image { get; set; }
    }
}
