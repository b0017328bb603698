// Stand-in for the map module's own Lantedor.Platform.Maps.Common.ColorAttribute, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Common
{
    public sealed partial class ColorAttribute
    {
        public ColorAttribute(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }
    }
}
