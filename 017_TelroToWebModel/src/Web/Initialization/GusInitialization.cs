namespace TelroTo.Web.Model.Web.Initialization
{
    /// <summary>
    /// Main GUS address, and whether this GUS is a master, a slave or standalone.
    /// </summary>
    public class GusInitialization
    {
        /// <summary>
        /// The main Lantedor Update Service address used to download a client certificate.
        /// </summary>
        public string MainGusAddress { get; set; }

        /// <summary>
        /// Indicates if we're a master / slave / standalone.
        /// </summary>
        public GusInitializationType GusInitializationType { get; set; }
    }
}
