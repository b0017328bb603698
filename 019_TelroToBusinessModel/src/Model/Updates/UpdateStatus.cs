namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Status of the step an update is at.
    /// </summary>
    public enum UpdateStatus
    {
        None = 0,
        New = None,
        Waiting = 1,
        Requested = Waiting,
        Started = 2,
        Ended = 3,
        Completed = Ended
    }
}
