using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Updates
{
    /// <summary>
    /// Installs a downloaded package as its instructions say: extracts it into a folder beside it,
    /// runs its setup with the silent arguments and waits for it; the setup's exit code is the
    /// result. Under Mono a .exe setup runs through mono.
    /// </summary>
    public class GpackInstaller
    {
        /// <summary>
        /// The online service gives instructions with a generic update only: a Lantedor product's
        /// package holds its setup at its root and takes the silent switches of the maker's setups.
        /// </summary>
        public static readonly InstallationInstructions LantedorPackage = new InstallationInstructions { SetupRelativeFilePath = "Setup.exe", SilentInstallArguments = "/quiet /norestart" };

        /// <summary>
        /// Null when the setup ended with 0, else the step that failed; the detail tells what ran.
        /// </summary>
        public GusErrorCode? Install(string packagePath, InstallationInstructions instructions, out string detail)
        {
            if (string.IsNullOrWhiteSpace(instructions?.SetupRelativeFilePath))
            {
                detail = "The update has no installation instructions.";
                return GusErrorCode.PreInstallValidationFailed;
            }

            var folder = Path.Combine(Path.GetDirectoryName(packagePath), Path.GetFileNameWithoutExtension(packagePath));
            try
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }

                ZipFile.ExtractToDirectory(packagePath, folder);
            }
            catch (Exception exception) when (exception is IOException || exception is InvalidDataException || exception is UnauthorizedAccessException)
            {
                detail = $"The package could not be extracted: {exception.Message}";
                return GusErrorCode.ExtractOperationFailed;
            }

            var setup = Path.Combine(folder, instructions.SetupRelativeFilePath.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(setup))
            {
                detail = $"The package has no {instructions.SetupRelativeFilePath}.";
                return GusErrorCode.PostExtractValidationFailed;
            }

            var arguments = instructions.SilentInstallArguments ?? string.Empty;
            var underMono = Type.GetType("Mono.Runtime") != null && setup.EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
            var startInfo = underMono ? new ProcessStartInfo("mono", $"\"{setup}\" {arguments}") : new ProcessStartInfo(setup, arguments);
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = folder;
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                detail = $"{instructions.SetupRelativeFilePath} {arguments} ended with exit code {process.ExitCode}.";
                return process.ExitCode == 0 ? (GusErrorCode?)null : GusErrorCode.InstallerExitCode;
            }
        }
    }
}
