namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Service identity change. When Modify is false, the other fields are ignored.
    /// </summary>
    public class GusServiceUserChange
    {
        /// <summary>
        /// True if the service user identity settings are to be changed.
        /// </summary>
        /// <remarks>If set to false the next fields are ignored.</remarks>
        public bool Modify { get; set; }

        /// <summary>
        /// To know if the default service user has to be used for Lantedor Update Service instead of a custom user.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Custom credentials for the service user. They apply when IsDefault is false.
        /// </summary>
        public Credentials Credentials { get; set; }
    }
}
