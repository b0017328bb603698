// Stand-in for GMap.NET (not served here): the base of a tile map provider, with the tile
// download over HTTP(S).
using System;
using System.Net;
using System.Net.Security;
using GMap.NET.GlobalElements;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        /// <param name="register">
        /// Whether the provider joins a library-wide list of providers; this stand-in keeps no
        /// such list (the map module passes false).
        /// </param>
        protected GMapProvider(bool register = true)
        {
        }

        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract PureProjection Projection { get; }

        /// <summary>The providers whose tiles are drawn, bottom first.</summary>
        public abstract GMapProvider[] Overlays { get; }

        /// <summary>Highest zoom level tiles are requested for.</summary>
        public int MaxZoom { get; set; } = 17;

        /// <summary>Checks the server certificate of HTTPS tile requests; null keeps the system check.</summary>
        public RemoteCertificateValidationCallback ServerCertificateValidationCallback { get; set; }

        /// <summary>The tile at tile indices <paramref name="pos"/> and zoom level <paramref name="zoom"/>, or null.</summary>
        public abstract PureImage GetTileImage(GPoint pos, int zoom);

        /// <summary>Downloads one tile image; HTTP and network failures throw <see cref="WebException"/>.</summary>
        protected PureImage GetTileImageUsingHttp(string url)
        {
            if (ImageProxies.TileImageProxy == null)
            {
                throw new InvalidOperationException("No tile image proxy: call GMapImageProxy.Enable() first.");
            }

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.ServerCertificateValidationCallback = ServerCertificateValidationCallback;

            using (WebResponse response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            {
                return ImageProxies.TileImageProxy.FromStream(stream);
            }
        }
    }
}
