/*
 * Holds XML-serialized VSIP discovery settings, with defaults set in the constructor, and passes
 * them to and from XML through SerializationHelper. Each bool option is written as an int element
 * through a paired int property, while the bool wrapper is marked XmlIgnore and only converts.
 */
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Serialization;

#nullable disable
namespace Lantedor.Archiver.Common.UnitDiscoveryConfig;

[XmlRoot(ElementName = "VSIPDiscoveryConfig")]
public class VSIPDiscoveryConfig
{
    public VSIPDiscoveryConfig()
    {
      // The default scan port range runs from 4000 to 6000.
      this.StartPort = 4000;
      this.StopPort = 6000;
      this.UseUniquePort = true;
      this.CACertificate = string.Empty;
      this.SSLPassKey = string.Empty;
      this.PacketPerSecond = 1000;
      this.MulticastDiscovery = false;
      this.UnicastResponse = true;
    }

    [XmlElement(ElementName = "StartPort")]
    public int StartPort { get; set; }

    [XmlElement(ElementName = "StopPort")]
    public int StopPort { get; set; }

    /// <summary>
    /// Any nonzero value read back counts as true, so a stored 2 reads as enabled; setting the bool
    /// stores only 1 or 0.
    /// </summary>
    [XmlElement(ElementName = "UseUniquePort")]
    public int UseUniquePortSerializable { get; set; }

    [XmlIgnore]
    public bool UseUniquePort
    {
      get => this.UseUniquePortSerializable != 0;
      set => this.UseUniquePortSerializable = value ? 1 : 0;
    }

    [XmlElement(ElementName = "CACertificate")]
    public string CACertificate { get; set; }

    [XmlElement(ElementName = "SSLPassKey")]
    public string SSLPassKey { get; set; }

    [XmlElement(ElementName = "PacketPerSecond")]
    public int PacketPerSecond { get; set; }

    [XmlElement(ElementName = "MulticastDiscovery")]
    public int MulticastDiscoverySerializable { get; set; }

    [XmlIgnore]
    public bool MulticastDiscovery
    {
      get => this.MulticastDiscoverySerializable != 0;
      set => this.MulticastDiscoverySerializable = value ? 1 : 0;
    }

    [XmlElement(ElementName = "UnicastResponse")]
    public int UnicastResponseSerializable { get; set; }

    [XmlIgnore]
    public bool UnicastResponse
    {
      get => this.UnicastResponseSerializable != 0;
      set => this.UnicastResponseSerializable = value ? 1 : 0;
    }

    public static VSIPDiscoveryConfig Deserialize(string xml)
    {
      return SerializationHelper.Deserialize<VSIPDiscoveryConfig>(xml);
    }

    public string Serialize()
    {
      return SerializationHelper.SerializeToCompactXml(this, typeof (VSIPDiscoveryConfig), true);
    }

    /// <summary>
    /// XmlSerializer fills this with elements that match no property on read and writes them out
    /// again on Serialize, so unknown settings survive a round trip.
    /// </summary>
    [XmlAnyElement]
    public XmlElement[] Compatibility { get; set; }
}
