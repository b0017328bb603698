namespace TelroTo.Common
{
    /// <summary>
    /// Whether usage data is collected, and whether anonymously.
    /// </summary>
    public enum CollectionPolicy
    {
        Off,
        Anonymous,
        On
    }
}
