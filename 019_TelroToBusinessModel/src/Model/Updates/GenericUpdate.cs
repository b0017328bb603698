namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// An update of any other product, installed by its own setup.
    /// </summary>
    public class GenericUpdate : Update
    {
        public InstallationInstructions InstallationInstructions { get; set; }
    }
}
