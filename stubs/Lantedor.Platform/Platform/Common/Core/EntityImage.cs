// Stand-in for the host's Lantedor.Platform.Common.Core.EntityImage; the host is not shipped.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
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

        public static ImageSource GetSmallImage(IDatastoreProxy proxy, Guid entityGuid, bool showStatus = true, Guid parentGuid = default(Guid), bool isSecondary = false) => null;
        public static ImageSource Render(BitmapSource image, bool isOffline, bool isWarning, bool isInMaintenance, bool isAlarm, BitmapSource overlay1, BitmapSource overlay2, BitmapSource overlay3, BitmapSource overlay4, BitmapSource overlay5, BitmapSource overlay6) => image;
    }
}
