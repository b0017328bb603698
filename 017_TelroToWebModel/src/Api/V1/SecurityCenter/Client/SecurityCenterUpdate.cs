/*
 * The name and version string of one Security Center update.
 */
namespace TelroTo.Web.Model.Api.V1.SecurityCenter.Client
{
    public class SecurityCenterUpdate
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }
}
