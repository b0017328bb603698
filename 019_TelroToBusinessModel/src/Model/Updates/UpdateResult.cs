namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// How the step of an update ended.
    /// </summary>
    public enum UpdateResult
    {
        None = 0,
        Succeeded = 1,
        Failed = 3,
        Cancelled = 4
    }
}
