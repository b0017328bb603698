namespace TelroTo.Web.Model.Web.Legacy
{
    /// <summary>
    /// Only one option is defined.
    /// </summary>
    public enum UpdateConfigurationType
    {
        DoNothing,
    }
}
