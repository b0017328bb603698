namespace TelroTo.Web.Model.Web.Alerts
{
    /// <summary>
    /// Alert levels for pages; None is zero.
    /// </summary>
    public enum AlertLevel
    {
        None,
        Error,
        Warning,
        Success
    }
}
