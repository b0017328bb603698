// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.DatastoreProxy.ITranslatableBODevice; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// A device whose name can be translated.
    /// </summary>
    public interface ITranslatableBODevice
    {
        Guid PhysicalParent { get; }
    }
}
