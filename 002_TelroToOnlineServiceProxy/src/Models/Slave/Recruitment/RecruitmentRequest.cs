/*
 * Recruitment request: the main GUS address plus domain user credentials.
 */
using TelroTo.OnlineServiceProxy.Models.Common;

namespace TelroTo.OnlineServiceProxy.Models.Slave.Recruitment
{
    public class RecruitmentRequest
    {
        public string MainGusAddress { get; set; }
        public DomainUserCredentials DomainUserCredentials { get; set; }
    }
}
