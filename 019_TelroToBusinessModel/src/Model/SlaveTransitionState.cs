namespace TelroTo.Business.Model
{
    /// <summary>
    /// Progress of a slave through an update started from the master.
    /// </summary>
    public enum SlaveTransitionState
    {
        None,
        Waiting,
        Completed
    }
}
