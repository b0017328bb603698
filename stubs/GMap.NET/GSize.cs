// Stand-in for GMap.NET (not served here): a size in pixels or in tiles.
namespace GMap.NET
{
    public struct GSize
    {
        public GSize(long width, long height)
        {
            Width = width;
            Height = height;
        }

        public long Width { get; set; }

        public long Height { get; set; }
    }
}
