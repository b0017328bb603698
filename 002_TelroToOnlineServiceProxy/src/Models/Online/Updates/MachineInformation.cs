/*
 * Hardware and image details of the machine. Updates requests send it, and it flags test units.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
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
