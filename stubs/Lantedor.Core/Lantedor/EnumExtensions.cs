// Stand-in for the base library's enum extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The defined non-zero flags set in the value.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(this T value)
            where T : struct, Enum
        {
            foreach (T flag in Enum.GetValues(typeof(T)))
            {
                if (Convert.ToInt64(flag) != 0 && value.HasFlag(flag))
                {
                    yield return flag;
                }
            }
        }

        /// <summary>The value's attribute of that type, or null.</summary>
        public static T GetAttributeOfType<T>(this Enum value) where T : Attribute
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }

        public static EnumerationAttribute GetEnumerationAttribute(this Enum value)
        {
            return value.GetAttributeOfType<EnumerationAttribute>();
        }

        public static ParentEnumerationAttribute GetParentEnumerationAttribute(this Enum value)
        {
            return value.GetAttributeOfType<ParentEnumerationAttribute>();
        }
    }
}
