// Stand-in for the host's Lantedor.Platform.Common.Core.EntityImage; the host is not shipped.
using System;
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Common.Core
{
    /// <summary>
    /// The images of the entities. This stand-in has no image files: there is no image to give.
    /// </summary>
    public static class EntityImage
    {
        public static ImageSource GetLargeImage(IDatastoreProxy proxy, Guid entity, bool useCustomIcon)
        {
            return null;
        }
    }
}
