// Stand-in for the host's Lantedor.Serialization.CompatibilityXmlSerializable; the host is not shipped.
namespace Lantedor.Serialization
{
    /// <summary>
    /// Base of the XML-serialized data that stays readable across versions.
    /// </summary>
    public abstract class CompatibilityXmlSerializable
    {
    }
}
