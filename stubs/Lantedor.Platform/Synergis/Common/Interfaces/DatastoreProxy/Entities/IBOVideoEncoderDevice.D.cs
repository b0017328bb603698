// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOVideoEncoderDevice; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOVideoEncoderDevice
    {
        Guid CameraId { get; }
    }
}
