/*
 * Event data reporting the outcome for one map: its identifier, a success flag and a bitmap
 * thumbnail, all still settable after construction.
 */
using System;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Maps.Tiles
{
    public sealed class CruncherCompletedEventArgs : EventArgs
    {
        #region Properties

        public Guid MapId { get; set; }

        public bool Success { get; set; }

        public BitmapSource Thumbnail { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The argument order (id, thumbnail, success) differs from the order the properties are
        /// declared in, so callers must follow this signature.
        /// </summary>
        public CruncherCompletedEventArgs(Guid mapId, BitmapSource thumbnail, bool success)
        {
            MapId = mapId;
            Thumbnail = thumbnail;
            Success = success;
        }

        #endregion
    }
}
