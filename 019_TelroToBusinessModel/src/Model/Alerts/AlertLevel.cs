namespace TelroTo.Business.Model.Alerts
{
    /// <summary>
    /// How serious an alert is.
    /// </summary>
    public enum AlertLevel
    {
        Unknown = 0,
        Error = 1,
        Warning = 2,
        Information = 4,
        Critical = 5
    }
}
