namespace TelroTo.Business.Model
{
    /// <summary>
    /// Name and version of a Security Center update.
    /// </summary>
    public class SecurityCenterUpdate
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }
}
