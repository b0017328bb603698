// Stand-in for the base library's Lantedor.ParentEnumerationAttribute; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    /// <summary>
    /// Names the value of another enumeration (the parent) an enumeration value belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ParentEnumerationAttribute : Attribute
    {
        public ParentEnumerationAttribute(Type type, int id)
        {
            Type = type;
            Id = id;
        }

        /// <summary>The parent enumeration.</summary>
        public Type Type { get; }

        /// <summary>The parent value, as a number.</summary>
        public int Id { get; }
    }
}
