namespace TelroTo.Common
{
    /// <summary>
    /// What the legacy update configuration does when an update is available.
    /// </summary>
    public enum UpdateConfigurationType
    {
        DoNothing
    }
}
