namespace TelroTo.Web.Model.Web.Legacy
{
    /// <summary>
    /// Only one option is defined.
    /// </summary>
    public enum UpdateConfigurationType
    {
        DoNothing,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        AlwaysPrompt
    }
}
