namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Where a download or installation request stands.
    /// </summary>
    public enum UpdateRequestStatus
    {
        Waiting,
        Started,
        Downloaded,
        OutOfDate,
        Succeeded,
        Failed
    }
}
