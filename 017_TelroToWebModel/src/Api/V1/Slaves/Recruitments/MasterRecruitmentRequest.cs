/*
 * Wraps a RecruitmentRequest together with an X.509 certificate.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Web.Model.Api.V1.Slaves.Recruitments
{
    public class MasterRecruitmentRequest
    {
        public RecruitmentRequest RecruitmentRequest { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }
}
