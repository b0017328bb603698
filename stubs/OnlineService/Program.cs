// Stand-in for the online update service and its download centre (the maker's servers, not to be had): the start
// of stubs/OnlineService, which serves a catalogue folder at the addresses that the update service's settings
// file names.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

[assembly: AssemblyVersion("1.0.0.0")]

namespace OnlineService
{
    /// <summary>
    /// mono OnlineService.exe [catalogue folder] [online service address] [download centre address]: the catalogue
    /// folder defaults to catalogue beside the program (the sample that the build makes), the addresses to the
    /// update service's settings file (OnlineServiceAddress, DownloadCentreAddress). It runs until Ctrl+C or the
    /// end of its standard input.
    /// </summary>
    public static class Program
    {
        private const string SettingsFile = "TelroTo.Service.settings.config";

        public static int Main(string[] args)
        {
            try
            {
                var folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue");
                var onlineServiceAddress = new Uri(args.Length > 1 ? args[1] : GetSetting("OnlineServiceAddress"));
                var downloadCentreAddress = new Uri(args.Length > 2 ? args[2] : GetSetting("DownloadCentreAddress"));
                var catalogue = Catalogue.Load(folder);
                using (var server = new OnlineServer(catalogue, onlineServiceAddress, downloadCentreAddress))
                {
                    server.Start();
                    Console.WriteLine($"Online service {OnlineServer.ServiceVersion} on {onlineServiceAddress}, download centre on {downloadCentreAddress}: "
                        + $"{catalogue.Products.Count} products, {catalogue.Gpacks.Count} gpacks from {catalogue.Folder}.");
                    while (Console.In.ReadLine() != null)
                    {
                    }
                }

                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine($"Online service: {exception.Message}");
                return 1;
            }
        }

        /// <summary>An appSettings value of the update service's settings file, copied beside the program.</summary>
        private static string GetSetting(string key)
        {
            var value = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFile))
                .Descendants("add")
                .FirstOrDefault(x => (string)x.Attribute("key") == key)?
                .Attribute("value")?.Value;
            return value ?? throw new InvalidOperationException($"No {key} in {SettingsFile}.");
        }
    }
}
