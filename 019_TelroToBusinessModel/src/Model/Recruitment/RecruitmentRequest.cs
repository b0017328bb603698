namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// Asks a machine to enroll on the given main GUS.
    /// </summary>
    public class RecruitmentRequest
    {
        public string MainGusAddress { get; set; }

        public string MachineAddress { get; set; }

        public DomainUserCredentials DomainUserCredentials { get; set; }
    }
}
