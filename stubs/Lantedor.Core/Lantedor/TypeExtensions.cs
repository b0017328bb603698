// Stand-in for the base library's Type extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;
using System.Linq;

namespace Lantedor
{
    public static class TypeExtensions
    {
        /// <summary>The first attribute of type T on the type (inherited ones included); false when there is none.</summary>
        public static bool TryGetFirstAttribute<T>(this Type type, out T attribute) where T : Attribute
        {
            attribute = type.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
            return attribute != null;
        }
    }
}
