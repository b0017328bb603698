// Stand-in for the host's Lantedor.AccessControl.Core.Interfaces types that the device-extension contracts (004) name; the host is not shipped.
namespace Lantedor.AccessControl.Core.Interfaces
{
    public interface IAccessRule
    {
    }

    public interface ICardholderGroup
    {
    }

    public class EntityUpdatesGroupedBatch
    {
    }

    public enum UpdateType
    {
    }
}
