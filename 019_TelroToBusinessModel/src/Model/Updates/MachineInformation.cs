/*
 * Describes the machine asking for updates: whether it is a test unit, its appliance hardware
 * model and image version, and its part and serial numbers.
 */
namespace TelroTo.Business.Model.Updates
{
    public class MachineInformation
    {
        public bool IsTestUnit { get; set; }

        public string ApplianceHardwareModel { get; set; }

        public string ApplianceImageVersion { get; set; }

        public string LantedorPartNumber { get; set; }

        public string LantedorSerialNumber { get; set; }
    }
}
