// Stand-in for GMap.NET (not served here): the library-wide state, the image proxy that turns
// downloaded tile bytes into images. It stays unset until GMapImageProxy.Enable() is called.
using GMap.NET.WindowsPresentation;

namespace GMap.NET.GlobalElements
{
    internal static class ImageProxies
    {
        internal static GMapImageProxy TileImageProxy;
    }
}
