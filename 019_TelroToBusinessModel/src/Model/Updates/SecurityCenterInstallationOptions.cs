namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Options to ask for before installing Security Center.
    /// </summary>
    public enum SecurityCenterInstallationOptions
    {
        CollectionPolicy = 1,
        SqlUpgrade = 2
    }
}
