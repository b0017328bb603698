using System;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Reads what the system registry says about the installed products.
    /// </summary>
    public interface IRegistryManager
    {
        /// <summary>
        /// The installed version of the product of that display name, or null when it is not
        /// installed.
        /// </summary>
        Version GetProductVersionByProductName(string productName);

        /// <summary>
        /// The installed version of the first product whose display name matches the pattern (a
        /// regular expression, case ignored), or null when none is installed.
        /// </summary>
        Version GetProductVersionByProductNamePattern(string productNamePattern);
    }
}
