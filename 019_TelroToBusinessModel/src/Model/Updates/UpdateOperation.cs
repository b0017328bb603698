namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Step an update is at.
    /// </summary>
    public enum UpdateOperation
    {
        None = 0,
        Download = 1,
        Extraction = 2,
        Install = 3,
        Installation = Install,
        Offline = 4
    }
}
