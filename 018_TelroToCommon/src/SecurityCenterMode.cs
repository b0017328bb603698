namespace TelroTo.Common
{
    /// <summary>
    /// Installation mode of Security Center.
    /// </summary>
    public enum SecurityCenterMode
    {
        None,
        Standard,
        Compact
    }
}
