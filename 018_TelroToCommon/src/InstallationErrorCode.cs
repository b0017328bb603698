namespace TelroTo.Common
{
    /// <summary>
    /// Error reported by an installer at the end of an installation.
    /// </summary>
    public enum InstallationErrorCode
    {
        None,
        FiveSixAutoVuUnsupported
    }
}
