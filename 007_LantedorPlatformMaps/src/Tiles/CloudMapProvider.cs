using System;
using System.IO;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using GMap.NET.WindowsPresentation;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    ///     Map provider using a remote cloud for fetching tiles.
    /// </summary>
    public sealed class CloudMapProvider : TilesMapProviderBase
    {
        #region Fields

        const string CloudProviderName = "Cloud provider";
        readonly ITilesStorage m_storage;
        readonly Guid m_id = Guid.NewGuid();

        GMapProvider[] m_overlays;

        #endregion

        #region Properties
        /// <summary>
        ///     Gets the unique identifier associated with <see cref="IMapProvider"/>.
        /// </summary>
        public override Guid Id => m_id;

        /// <summary>
        ///     Gets a value indicating whether the source files are localized.
        /// </summary>
        public override bool IsGeoLocalized
        {
            get { return true; }
            set { }
        }

        /// <summary>
        ///     Gets a value indicating whether the current map provider is an image.
        /// </summary>
        public override bool IsImage
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets the provider name
        /// </summary>
        public override string Name
        {
            get { return CloudProviderName; }
        }

        /// <summary>
        ///     Gets the map provider overlays.
        /// </summary>
        public override GMapProvider[] Overlays
        {
            get
            {
                if (m_overlays == null)
                {
                    // Created once so that every read returns the same one-element array with this
                    // provider as its only layer.
                    m_overlays = new GMapProvider[] { this };
                }

                return m_overlays;
            }
        }

        /// <summary>
        ///     Gets the projection.
        /// </summary>
        public override PureProjection Projection
        {
            get { return MercatorProjection.Instance; }
        }

        #endregion

        #region Constructor
        /// <summary>
        ///     Initializes a new instance of the <see cref="CloudMapProvider" /> class.
        /// </summary>
        public CloudMapProvider(ITilesStorage storage)
        {
            m_storage = storage;
            // Tiles are only requested up to this zoom level.
            MaxZoom = 17;
        }

        #endregion

        #region Public methods
        /// <summary>
        ///     Gets the scale of the map.
        /// </summary>
        /// <returns> The scale</returns>
        public override double GetScale()
        {
            return 0;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Tiles are stored by quadkey with a .png extension, one file per tile and zoom level.
        /// </summary>
        protected override PureImage GetImage(GPoint pos, int zoom)
        {
            string quadKey = MapsHelper.TileXyToQuadKey((int)pos.X, (int)pos.Y, zoom) + ".png";

            try
            {
                using (Stream stream = m_storage.GetStream(quadKey, FileAccess.Read))
                {
                    PureImage image = GMapImageProxy.Instance.FromStream(stream);
                    return image;
                }
            }
            catch (Exception)
            {
                // Any missing or unreadable tile gives null, which GMap.NET shows as an empty tile
                // instead of an error.
                return null;
            }
        }
        #endregion
    }
}
