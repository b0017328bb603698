namespace TelroTo.Business
{
    /// <summary>
    /// Codes of the refused parts of a configuration or settings change, as the error dictionary
    /// and the ValidationException carry them.
    /// </summary>
    public enum ConfigurationErrors
    {
        GusPassword = 1,
        DownloadFolder = 2,
        LogFolder = 3,
        Port = 4,
        ServiceUser = 5,
        WebProxy = 6,
        Workstations = 7,
        SecurityCenterCredentials = 8
    }
}
