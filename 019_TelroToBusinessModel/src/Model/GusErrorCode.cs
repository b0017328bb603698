/*
 * Numbers each failure so its stage and phase can be read from its digits: the millions give the
 * stage (1 download, 2 extract, 3 install, 4 license), the hundreds the phase, and the last two
 * digits the failure within it, with 00 naming the phase itself.
 */
namespace TelroTo.Business.Model
{
    /// <summary>
    /// Error codes of the download, extraction, installation and license steps, as the online service
    /// knows them.
    /// </summary>
    public enum GusErrorCode
    {
        /// <summary>
        /// Values ending in six zeros name a whole stage; dividing any code by 1000000 gives its
        /// stage, e.g. 1000102 / 1000000 = 1, Download.
        /// </summary>
        Download = 1000000,
        PreDownload = 1000100,
        PreDownloadValidationFailed = 1000101,
        PreDownloadMissingDiskSpace = 1000102,
        DownloadOperation = 1000200,
        DownloadOperationFailed = 1000201,
        DownloadOperationCancelled = 1000202,
        DownloadOperationSuspended = 1000203,
        PostDownload = 1000300,
        PostDownloadValidationFailed = 1000301,
        PostDownloadFileSizeValidationFailed = 1000302,
        Extract = 2000000,
        PreExtract = 2000100,
        PreExtractValidationFailed = 2000101,
        PreExtractMissingDiskSpace = 2000102,
        ExtractOperation = 2000200,
        ExtractOperationFailed = 2000201,
        PostExtract = 2000300,
        PostExtractValidationFailed = 2000301,
        Install = 3000000,
        PreInstall = 3000100,
        PreInstallValidationFailed = 3000101,
        PreInstallPreparationFailed = 3000102,
        PreInstallMissingDiskSpace = 3000103,
        PreInstallExtractInstallerMissingDiskSpace = 3000104,
        PreInstallDiskSpaceValidationFailed = 3000105,
        PreInstallDotNetValidationFailed = 3000106,
        InstallOperation = 3000200,
        InstallOperationFailed = 3000201,
        InstallOperationExtractInstallerFailed = 3000202,
        /// <summary>
        /// For example 3000303 rounds down to 3000300, so it falls in the installer exit code phase
        /// of the Install stage.
        /// </summary>
        InstallerExitCode = 3000300,
        InstallerExitCodeTimeout = 3000301,
        InstallerExitCodeOngoingInstallation = 3000302,
        InstallerExitCodeMissingDiskSpace = 3000303,
        InstallerExitCodeFatalError = 3000304,
        InstallerExitCodeInvalid = 3000305,
        /// <summary>
        /// Reboot codes form their own phase at 3000400, between installer exit codes and
        /// post-install.
        /// </summary>
        InstallationMachineReboot = 3000400,
        InstallationMachineRebootFailed = 3000401,
        InstallationMachineRebootTimeout = 3000402,
        InstallationMachineRebootAttemptsLimitReached = 3000403,
        PostInstall = 3000500,
        PostInstallValidationFailed = 3000501,
        PostInstallConfigurationValidationFailed = 3000502,
        PostInstallCompletionFailed = 3000503,
        License = 4000000,
        LicenseUpgrade = 4000100,
        LicenseUpgradeFailed = 4000101,
        LicenseActivation = 4000200,
        LicenseActivationFailed = 4000201
    }
}
