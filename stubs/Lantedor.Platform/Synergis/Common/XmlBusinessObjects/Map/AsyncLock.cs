// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.Map.AsyncLock; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.Map
{
    /// <summary>
    /// A lock that asynchronous code can wait on.
    /// </summary>
    public partial class AsyncLock
    {
    }
}
