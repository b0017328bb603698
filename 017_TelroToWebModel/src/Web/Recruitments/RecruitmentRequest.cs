namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Request to recruit a single machine, carrying the domain credentials used to install the GUS
    /// on it.
    /// </summary>
    public class RecruitmentRequest
    {
        /// <summary>
        /// Main GUS Url.
        /// </summary>
        public string MainGusAddress { get; set; }

        /// <summary>
        /// Machine IP or hostname on which to recruit the GUS.
        /// </summary>
        public string MachineAddress { get; set; }

        /// <summary>
        /// Domain user credentials that will be used to install the gus on the Machine
        /// </summary>
        public DomainUserCredentials DomainUserCredentials { get; set; }
    }
}
