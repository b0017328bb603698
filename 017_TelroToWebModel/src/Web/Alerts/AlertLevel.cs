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
        Success,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Critical = Error
    }
}
