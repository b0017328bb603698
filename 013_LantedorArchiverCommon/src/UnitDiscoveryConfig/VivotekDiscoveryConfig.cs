/*
 * Holds XML-serialized settings for scanning an IPv4 address range for units: port, start and stop
 * addresses, and credentials. Addresses are stored as uint elements, and the IPAddress properties
 * convert to and from those values with Lantedor.Network extension methods.
 */
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Network;
using Lantedor.Serialization;

#nullable disable
namespace Lantedor.Archiver.Common.UnitDiscoveryConfig;

[XmlRoot(ElementName = "VivotekDiscoveryConfig")]
public class VivotekDiscoveryConfig
{
    public VivotekDiscoveryConfig()
    {
      this.Port = 80;
      this.StartIP = IPAddress.Parse("0");
      this.StopIP = IPAddress.Parse("255.255.255.255");
      this.UserName = string.Empty;
      this.Password = string.Empty;
    }

    /// Port used to discover the units.
    [XmlElement(ElementName = "Port")]
    public int Port { get; set; }

    /// The starting IP on the range the driver should scan.
    [XmlElement(ElementName = "StartIP")]
    public uint StartIPSerializable { get; set; }

    [XmlIgnore]
    public IPAddress StartIP
    {
      get => ((long) this.StartIPSerializable).ToIpAddress();
      set
      {
        // Any address that is not IPv4, such as an IPv6 one, is stored as 0 instead of its value.
        this.StartIPSerializable = value.IsIPv4() ? (uint) value.ToLongValue() : 0U;
      }
    }

    /// The stopping IP on the range the driver should scan.
    [XmlElement(ElementName = "StopIP")]
    public uint StopIPSerializable { get; set; }

    [XmlIgnore]
    public IPAddress StopIP
    {
      get => ((long) this.StopIPSerializable).ToIpAddress();
      set
      {
        // Follows the same rule as StartIP: a non-IPv4 address is stored as 0.
        this.StopIPSerializable = value.IsIPv4() ? (uint) value.ToLongValue() : 0U;
      }
    }

    [XmlElement(ElementName = "UserName")]
    public string UserName { get; set; }

    [XmlElement(ElementName = "Password")]
    public string Password { get; set; }

    public static VivotekDiscoveryConfig Deserialize(string xml)
    {
      return SerializationHelper.Deserialize<VivotekDiscoveryConfig>(xml);
    }

    public string Serialize()
    {
      return SerializationHelper.SerializeToCompactXml(this, typeof (VivotekDiscoveryConfig), true);
    }

    [XmlAnyElement]
    public XmlElement[] Compatibility { get; set; }
}
