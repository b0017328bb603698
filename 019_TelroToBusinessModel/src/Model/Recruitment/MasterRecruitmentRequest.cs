using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// A recruitment request received from the main GUS, with its certificate.
    /// </summary>
    public class MasterRecruitmentRequest
    {
        public RecruitmentRequest RecruitmentRequest { get; set; }

        public X509Certificate2 Certificate { get; set; }
    }
}
