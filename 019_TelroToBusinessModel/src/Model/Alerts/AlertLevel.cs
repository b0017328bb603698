namespace TelroTo.Business.Model.Alerts
{
    /// <summary>
    /// How serious an alert is; the values of the master and slave alerts. The online service's
    /// errors are Error and the web proxy shows Critical: the same level under both names.
    /// </summary>
    public enum AlertLevel
    {
        Unknown = 0,
        Error = 1,
        Critical = Error,
        Warning = 2,
        Information = 4
    }
}
