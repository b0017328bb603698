namespace TelroTo.Web.Model.Web.Slaves
{
    /// <summary>
    /// Version comparison and service state for one GUS instance.
    /// </summary>
    public class GusState
    {
        /// <summary>
        /// The version value of the Gus instance.
        /// </summary>
        public GusVersionComparison GusVersionComparison { get; set; }

        /// <summary>
        /// The service state of the Gus instance.
        /// </summary>
        public UpdateServiceState UpdateState { get; set; }
    }
}
