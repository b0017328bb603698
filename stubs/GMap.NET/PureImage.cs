// Stand-in for GMap.NET (not served here): the encoded bytes of one tile image (PNG, JPEG...).
using System.IO;

namespace GMap.NET
{
    public class PureImage
    {
        public PureImage(MemoryStream data)
        {
            Data = data;
        }

        /// <summary>The encoded image, positioned at its start.</summary>
        public MemoryStream Data { get; }
    }
}
