using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Whether this GUS is the main one or a workstation.
    /// </summary>
    public class GusInformation
    {
        /// <summary>
        /// Indicates if this GUS is a main or if it is considered a workstation.
        /// </summary>
        public bool IsMainGus { get; set; }
    }
}
