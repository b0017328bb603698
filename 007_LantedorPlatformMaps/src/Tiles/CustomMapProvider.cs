using System;
using System.Globalization;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using GMap.NET.WindowsPresentation;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.Helpers;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    ///     Util map provider to display the map image directly from a url address.
    /// </summary>
    public sealed class CustomMapProvider : GMapProvider, IMapProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMapProvider"/> class.
        /// </summary>
        public CustomMapProvider(string urlAddress) : base(false)
        {
            m_url = urlAddress;
            // Every HTTPS tile request validates the server certificate through
            // MapsCertificateManager.
            ServerCertificateValidationCallback = OnValidateRemoteCertificate;
        }

        /// <summary>
        /// Zoom levels outside 1 to 25 are ignored and the base class default is kept.
        /// </summary>
        public CustomMapProvider(string urlAddress, int maxZoomLevel)
            :this(urlAddress)
        {
            if(maxZoomLevel>0 && maxZoomLevel<=25)
            {
                MaxZoom = maxZoomLevel;
            }
        }
        const string ProviderName = "Custom";

        readonly string m_url;

        GMapProvider[] m_overlays;
        readonly Guid m_id = Guid.NewGuid();

        /// <summary>
        ///     Gets the unique identifier associated with <see cref="IMapProvider"/>.
        /// </summary>
        public override Guid Id
        {
            get { return m_id; }
        }

        /// <summary>
        ///     Gets a value indicating whether the source files are localized
        /// </summary>
        public bool IsGeoLocalized
        {
            get { return true; }
            set { }
        }

        /// <summary>
        ///     Gets a value indicating whether the current map provider is an image.
        /// </summary>
        public bool IsImage
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets the provider name
        /// </summary>

        public override string Name
        {
            get { return ProviderName; }
        }

        /// <summary>
        ///     Gets the License key to validate access to the Tiles given by the Map Provider
        /// </summary>
        public string LicenceKey {get; set;}

        /// <summary>
        ///     Gets the map provider overlays.
        /// </summary>

        public override GMapProvider[] Overlays
        {
            get
            {
                if (m_overlays == null)
                {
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

        /// <summary>
        ///     Gets the scale of the map.
        /// </summary>
        /// <returns> The scale</returns>
        public double GetScale()
        {
            return 1;
        }

        public override PureImage GetTileImage(GPoint pos, int zoom)
        {
            string imageUrl = MakeTileImageUrl(pos, zoom);

            // A provider built with no URL returns an empty string, which leads to no tile rather
            // than a request.
            if (string.IsNullOrEmpty(imageUrl))
            {
                return null;
            }

            return GetTileImageUsingHttp(imageUrl);
        }

        string MakeTileImageUrl(GPoint pos, int zoom)
        {
            if (m_url == null)
            {
                return string.Empty;
            }

            string result = m_url;

            GSize tileSize = Projection.TileSize;

            // Calculation of bounding box
            GPoint bottomLeftPixel = Projection.FromTileXYToPixel(pos);
            GPoint topRightPixel = bottomLeftPixel;
            // Tile pixel coordinates start at the top, so moving down by one tile height reaches
            // the lower-left corner, and moving right by one width reaches the upper-right corner.
            bottomLeftPixel.Offset(0, tileSize.Height);
            // Despite the names, this point holds the bottom-left corner and the next one the
            // top-right corner, and the {top} to {right} values below come from them.
            PointLatLng topLeftCoordenate = Projection.FromPixelToLatLng(bottomLeftPixel, zoom);
            topRightPixel.Offset(tileSize.Width, 0);
            PointLatLng bottomRightCoordenate = Projection.FromPixelToLatLng(topRightPixel, zoom);

            // Calculation of inverse coordinates

            // Why not use "m_invx" and "m_invy" instead of calculating them in the MakeTileImageUrl method?
            // Because m_invx and m_invy need to be recalculated when to zoom level is changed.
            // And there are no events triggered when the zoom level is changed inside of the map control.

            GSize tileMatrixMaxXY = Projection.GetTileMatrixMaxXY(zoom);
            // Counts tiles from the opposite edge, for example at zoom 2 the max is 3, so x = 1
            // becomes invx = 2, for servers that number rows from the bottom.
            long m_invx = tileMatrixMaxXY.Width - pos.X;
            long m_invy = tileMatrixMaxXY.Height - pos.Y;

            // Invariant culture keeps a dot as the decimal separator in the URL whatever the
            // machine locale.
            result = result.Replace("{top}", topLeftCoordenate.Lat.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{left}", topLeftCoordenate.Lng.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{bottom}", bottomRightCoordenate.Lat.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{right}", bottomRightCoordenate.Lng.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{width}", tileSize.Width.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{height}", tileSize.Height.ToString(CultureInfo.InvariantCulture));

            // {invx} and {invy} are replaced after {x} and {y}, but the two names do not overlap,
            // so the order does not change the result.
            result = result.Replace("{x}", pos.X.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{invx}", m_invx.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{y}", pos.Y.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{invy}", m_invy.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{z}", zoom.ToString(CultureInfo.InvariantCulture));
            result = result.Replace("{zoom}", zoom.ToString(CultureInfo.InvariantCulture));
            // Casting to int is enough, since the shown zoom limit of 25 keeps tile indices inside
            // int range.
            result = result.Replace("{quadkey}", MapsHelper.TileXyToQuadKey((int)pos.X, (int)pos.Y, zoom));

            return result;
        }

        static bool OnValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors policyErrors)
        {
            return MapsCertificateManager.IsTrusted(cert, chain, policyErrors);
        }
    }
}
