namespace TelroTo.Common
{
    /// <summary>
    /// How an enrolled machine's update service version compares with the main's.
    /// </summary>
    public enum GusVersionComparison
    {
        Equal,
        SlaveLower,
        SlaveHigher
    }
}
