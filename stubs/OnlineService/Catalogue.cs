// Stand-in for the online update service's and download centre's data (the maker's servers, not to be had): the
// catalogue that stubs/OnlineService serves, read from catalogue.json in the catalogue folder, with the package
// files beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;

namespace OnlineService
{
    /// <summary>
    /// catalogue.json: the products with their releases (the blueprints), the gpacks with their package files,
    /// and the systems the service serves.
    /// </summary>
    public class Catalogue
    {
        public const string FileName = "catalogue.json";

        public List<CatalogueProduct> Products { get; set; } = new List<CatalogueProduct>();

        public List<CatalogueGpack> Gpacks { get; set; } = new List<CatalogueGpack>();

        /// <summary>The system ids that get a token; null for any system.</summary>
        public List<string> Systems { get; set; }

        /// <summary>The systems whose updates the support team manages: no valid updates for them (error 2).</summary>
        public List<string> SupportManagedSystems { get; set; } = new List<string>();

        /// <summary>Lifetime of an access token, in seconds.</summary>
        public int TokenLifetime { get; set; } = 3600;

        [JsonIgnore]
        public string Folder { get; private set; }

        /// <summary>
        /// Reads the catalogue of a folder. A gpack without Size or Hash takes its file's: the length, and the
        /// SHA-256 of its bytes in upper-case hex.
        /// </summary>
        public static Catalogue Load(string folder)
        {
            var settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() }, MissingMemberHandling = MissingMemberHandling.Error };
            var catalogue = JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(Path.Combine(folder, FileName)), settings);
            catalogue.Folder = Path.GetFullPath(folder);
            foreach (var gpack in catalogue.Gpacks)
            {
                var file = new FileInfo(catalogue.GetFilePath(gpack));
                if (!file.Exists)
                {
                    throw new FileNotFoundException($"Gpack {gpack.Id}: no package file {file.FullName}.");
                }

                gpack.Size = gpack.Size ?? file.Length;
                gpack.Hash = gpack.Hash ?? ComputeHash(file.FullName);
                if (catalogue.Products.All(product => product.Id != gpack.ProductId)
                    || (gpack.Prerequisite is int prerequisite && catalogue.FindGpack(prerequisite) == null)
                    || !Version.TryParse(gpack.Version, out _)
                    || gpack.Compatibility.Any(compatibility => !Version.TryParse(compatibility.MinimumVersion, out _)))
                {
                    throw new InvalidDataException($"Gpack {gpack.Id}: a product or prerequisite that the catalogue lacks, or a version that is none.");
                }
            }

            return catalogue;
        }

        public static string ComputeHash(string path)
        {
            using (var sha256 = SHA256.Create())
            using (var stream = File.OpenRead(path))
            {
                return BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }

        public string GetFilePath(CatalogueGpack gpack) => Path.Combine(Folder, gpack.File);

        public CatalogueGpack FindGpack(int id) => Gpacks.FirstOrDefault(gpack => gpack.Id == id);

        public CatalogueGpack FindGpackByFile(string file) => Gpacks.FirstOrDefault(gpack => string.Equals(gpack.File, file, StringComparison.OrdinalIgnoreCase));
    }

    public class CatalogueProduct
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>Pattern of the product's name as installed (its uninstall entry's DisplayName).</summary>
        public string Regex { get; set; }

        public bool HiddenFromUI { get; set; }

        /// <summary>Listed only to an internal caller (isInternal=true).</summary>
        public bool Internal { get; set; }

        public List<CatalogueRelease> Releases { get; set; } = new List<CatalogueRelease>();
    }

    public class CatalogueRelease
    {
        public string Version { get; set; }

        public string Name { get; set; }
    }

    public class CatalogueGpack
    {
        public int Id { get; set; }

        public Guid ProductId { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Version { get; set; }

        public UpdateType Type { get; set; }

        public UpdateSeverity Severity { get; set; } = UpdateSeverity.Recommended;

        /// <summary>The package file, relative to the catalogue folder.</summary>
        public string File { get; set; }

        public long? Size { get; set; }

        public string Hash { get; set; }

        public string ReleaseNotesUrl { get; set; }

        public bool IsUpdateRequired { get; set; }

        /// <summary>Offered to test units only.</summary>
        public bool TestUnitsOnly { get; set; }

        /// <summary>Id of the gpack to install first.</summary>
        public int? Prerequisite { get; set; }

        /// <summary>Other products, at least at some version, that the update needs beside it.</summary>
        public List<CatalogueCompatibility> Compatibility { get; set; } = new List<CatalogueCompatibility>();

        /// <summary>How the package installs: its setup, relative to the extracted package, and its silent arguments.</summary>
        public CatalogueInstallation Installation { get; set; }
    }

    public class CatalogueCompatibility
    {
        public Guid ProductId { get; set; }

        public string MinimumVersion { get; set; }
    }

    public class CatalogueInstallation
    {
        public string SetupRelativeFilePath { get; set; }

        public string SilentInstallArguments { get; set; }

        public string InstallationFolderName { get; set; }
    }
}
