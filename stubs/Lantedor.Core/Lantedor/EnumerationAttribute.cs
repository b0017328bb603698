// Stand-in for the base library's Lantedor.EnumerationAttribute; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    /// <summary>
    /// Describes an enumeration value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumerationAttribute : Attribute
    {
        /// <summary>Whether the value is shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
