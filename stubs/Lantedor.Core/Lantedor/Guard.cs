// Stand-in for the base library's Lantedor.Guard (argument checks); the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static class Guard
    {
        public static void ArgumentNotNull(object value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }

        public static void NotNull(object value, string parameterName)
        {
            ArgumentNotNull(value, parameterName);
        }
    }
}
