// Stand-in for GMap.NET (not served here): the image proxy of the WPF flavour, which makes tile
// images from streams; Enable() installs it as the proxy tile downloads go through.
using System.IO;
using GMap.NET.GlobalElements;

namespace GMap.NET.WindowsPresentation
{
    public sealed class GMapImageProxy
    {
        public static readonly GMapImageProxy Instance = new GMapImageProxy();

        GMapImageProxy()
        {
        }

        public static void Enable()
        {
            ImageProxies.TileImageProxy = Instance;
        }

        /// <summary>Reads the whole stream (left open) into a tile image.</summary>
        public PureImage FromStream(Stream stream)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            return new PureImage(data);
        }
    }
}
