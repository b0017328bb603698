using System;
using System.Collections.Generic;

#nullable disable
namespace Lantedor.Archiver.Common.HealthMonitoring;

/// <summary>
/// Resolves a reported entity id to the camera or fusion stream it stands for, and tells when
/// cameras are deleted.
/// </summary>
public interface ICameraGuidFinder
{
    /// <summary>
    /// Guid.Empty when the entity is no camera.
    /// </summary>
    Guid GetCameraGuid(Guid entityId);

    /// <summary>
    /// Guid.Empty when the entity is no fusion stream.
    /// </summary>
    Guid GetFusionStreamGuid(Guid entityId);

    event EventHandler<Lantedor.EventArgs<IEnumerable<Guid>>> EntitiesRemoved;
}
