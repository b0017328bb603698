namespace TelroTo.Web.Model.Web.Slaves
{
    /// <summary>
    /// A slave entry in the configuration. IsMainServer and IsServer are separate flags and are set
    /// independently of each other.
    /// </summary>
    public class SlaveConfiguration
    {
        private string _identifier;

        /// <summary>
        /// The slave Gus Id.
        /// </summary>
        public string Identifier
        {
            // The getter returns null until a value has been assigned, because the setter is the
            // only place where null becomes empty.
            get => _identifier;
            // Assigning null stores an empty string, and any other value is upper-cased, so
            // entries that differ only in case compare as equal.
            set => _identifier = value?.ToUpper() ?? string.Empty;
        }

        /// <summary>
        /// The unique ID.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// The service state.
        /// </summary>
        public UpdateServiceState ServiceState { get; set; }

        /// <summary>
        /// True if the Gus is the local machine.
        /// </summary>
        public bool IsLocal { get; set; }

        /// <summary>
        /// True if the Gus is the main server.
        /// </summary>
        public bool IsMainServer { get; set; }

        /// <summary>
        /// The information about the cause of the current ErrorState.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// True if the Main server else False.
        /// </summary>
        public bool IsServer { get; set; }

        /// <summary>
        /// True if the instance is unreachable.
        /// </summary>
        public bool IsUnreachable { get; set; }

        /// <summary>
        /// The Gus version comparaison.
        /// </summary>
        public GusVersionComparison VersionComparison { get; set; }
    }
}
