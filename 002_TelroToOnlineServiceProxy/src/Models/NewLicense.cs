/*
 * Bundles a system id with its upgrade parameters (validation key and Security Center version),
 * both set through the constructor.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class NewLicense
    {
        public string SystemId { get; set; }
        public SystemUpgradeParameters SystemUpgrade { get; set; }

        public NewLicense(string systemId, SystemUpgradeParameters systemUpgrade)
        {
            SystemId = systemId;
            SystemUpgrade = systemUpgrade;
        }
    }
}
