namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The update that must be installed first, named by its hash.
    /// </summary>
    public class PrerequisiteUpdate
    {
        public string Hash { get; set; }

        public string Name { get; set; }
    }
}
