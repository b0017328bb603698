/*
 * Holds one SHA-256 thumbprint that validation requires to be non-empty.
 */
using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Slaves
{
    public class CertificateUpdate
    {
        /// <summary>
        /// An empty input stays empty rather than becoming null.
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string ThumbprintSha256 { get; set; }
    }
}
