/*
 * Recruitment input; validation rejects a MainGusAddress that is null, empty or whitespace, and a
 * null DomainUserCredentials.
 */
using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Api.V1.Slaves.Recruitments
{
    public class RecruitmentRequest
    {
        [Required(AllowEmptyStrings = false)]
        public string MainGusAddress { get; set; }

        [Required]
        public DomainUserCredentials DomainUserCredentials { get; set; }
    }
}
