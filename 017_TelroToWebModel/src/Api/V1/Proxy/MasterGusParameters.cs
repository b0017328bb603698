/*
 * The master flag, Security Center directory and master connection string, passed together.
 */
namespace TelroTo.Web.Model.Api.V1.Proxy
{
    public class MasterGusParameters
    {
        public bool IsMaster { get; set; }

        public string SecurityCenterDirectory { get; set; }

        public string MasterConnectionString { get; set; }
    }
}
