// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Net.Connectivity.LegacyConnectionConfigurationInfo; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Common.Net.Connectivity
{
    public class LegacyConnectionConfigurationInfo
    {
        public LegacyConnectionConfigurationInfo(string hostName, ushort controlPort)
        {
            HostName = hostName;
            ControlPort = controlPort;
        }

        public string HostName { get; set; }

        public ushort ControlPort { get; set; }

        public bool UseHttpsConnection { get; set; }
    }
}
