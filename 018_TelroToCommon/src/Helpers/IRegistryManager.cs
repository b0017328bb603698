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
    }
}
