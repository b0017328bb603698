// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Serialization.ISerializationService; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Serialization
{
    /// <summary>
    /// The workspace service that stores pages as text.
    /// </summary>
    public interface ISerializationService
    {
        string Serialize(object value);
    }
}
