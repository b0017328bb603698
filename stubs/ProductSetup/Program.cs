// Stand-in for the products' setup programs (Windows Installer and the products' own setups), plain: run from an
// extracted package with its silent arguments, it registers the product that the package's product.txt names, at
// the package's version, as installed (its uninstall entry in the machine registry; under Mono the file registry at
// MONO_REGISTRY_PATH, else /etc/mono/registry), as the update service reads it (TelroTo.Common RegistryManager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace ProductSetup
{
    /// <summary>
    /// Setup.exe /quiet [/norestart]: installs the product of product.txt (ProductId, ProductName, Version lines
    /// of key=value) found beside the setup. Exit code 0 when installed, 1 for a package it can't read or a registry
    /// it can't write, 2 without the silent argument (it has no dialog to show). Codes stay under 256, which is all
    /// that a process's exit code keeps outside Windows.
    /// </summary>
    public static class Program
    {
        private const int Success = 0;
        private const int InstallFailure = 1;
        private const int InvalidCommandLine = 2;
        private const string ProductFile = "product.txt";
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public static int Main(string[] args)
        {
            if (!args.Any(arg => string.Equals(arg, "/quiet", StringComparison.OrdinalIgnoreCase) || string.Equals(arg, "/q", StringComparison.OrdinalIgnoreCase)))
            {
                Console.Error.WriteLine("Usage: Setup.exe /quiet [/norestart] (this setup only installs silently).");
                return InvalidCommandLine;
            }

            var productFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProductFile);
            try
            {
                var values = File.ReadAllLines(productFile)
                    .Where(line => line.Contains('=') && !line.TrimStart().StartsWith("#"))
                    .Select(line => line.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim(), StringComparer.OrdinalIgnoreCase);
                var productId = Guid.Parse(Value(values, "ProductId"));
                var productName = Value(values, "ProductName");
                var version = Version.Parse(Value(values, "Version"));

                using (var entry = Registry.LocalMachine.CreateSubKey($@"{UninstallKey}\{productId:B}"))
                {
                    entry.SetValue("DisplayName", productName);
                    entry.SetValue("DisplayVersion", version.ToString());
                }

                Console.WriteLine($"Installed {productName} {version}.");
                return Success;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine($"Setup failed ({productFile}): {exception.Message}");
                return InstallFailure;
            }
        }

        private static string Value(IDictionary<string, string> values, string key)
        {
            if (!values.TryGetValue(key, out var value) || value.Length == 0)
            {
                throw new InvalidDataException($"{ProductFile} names no {key}.");
            }

            return value;
        }
    }
}
