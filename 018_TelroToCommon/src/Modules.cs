namespace TelroTo.Common
{
    /// <summary>
    /// Id of the module that wrote a log entry sent to the online service. No module is named by
    /// the code yet.
    /// </summary>
    public enum Modules
    {
    }
}
