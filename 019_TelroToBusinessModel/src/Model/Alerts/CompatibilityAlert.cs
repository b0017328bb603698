namespace TelroTo.Business.Model.Alerts
{
    /// <summary>
    /// An alert of the online service about the compatibility of the installed products.
    /// </summary>
    public class CompatibilityAlert : Alert
    {

    }
}
