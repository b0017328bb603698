using System;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Looks the products up in the uninstall entries of the local machine (on Mono, its file-based
    /// registry).
    /// </summary>
    public class RegistryManager : IRegistryManager
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public Version GetProductVersionByProductName(string productName)
        {
            // Whole-name match, ignoring case. An entry without DisplayName never equals a
            // non-null name.
            return GetProductVersion(displayName => string.Equals(displayName, productName, StringComparison.OrdinalIgnoreCase));
        }

        public Version GetProductVersionByProductNamePattern(string productNamePattern)
        {
            // Unanchored, so "Security Center" also matches "Security Center SDK". Entries without
            // DisplayName are skipped before the regex runs.
            return GetProductVersion(displayName => displayName != null && Regex.IsMatch(displayName, productNamePattern, RegexOptions.IgnoreCase));
        }

        private static Version GetProductVersion(Func<string, bool> isProduct)
        {
            using (var uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                // No uninstall key means no product is found.
                if (uninstall == null)
                {
                    return null;
                }

                // The first matching entry with a parseable version wins. A match whose
                // DisplayVersion fails Version.TryParse is skipped, and the search goes on.
                foreach (var name in uninstall.GetSubKeyNames())
                {
                    using (var product = uninstall.OpenSubKey(name))
                    {
                        if (product != null && isProduct(product.GetValue("DisplayName") as string)
                            && Version.TryParse(product.GetValue("DisplayVersion") as string, out var version))
                        {
                            return version;
                        }
                    }
                }
            }

            return null;
        }
    }
}
