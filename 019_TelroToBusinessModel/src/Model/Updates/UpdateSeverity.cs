namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// How urgent an update is.
    /// </summary>
    public enum UpdateSeverity
    {
        None,
        Optional,
        Recommended,
        Critical
    }
}
