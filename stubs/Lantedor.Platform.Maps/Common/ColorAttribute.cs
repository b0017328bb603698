// Stand-in for the map module's own Lantedor.Platform.Maps.Common.ColorAttribute, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// The color an enumeration value is shown with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class ColorAttribute : Attribute
    {
    }
}
