// Stand-in for the map module's own Lantedor.Platform.Maps.Common.ColorAttribute, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// The color an enumeration value is shown with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ColorAttribute : Attribute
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
