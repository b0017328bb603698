namespace Lantedor.Playback.Interfaces
{
    // Tag types of the typed ids (GuidId<T>, StringId<T>): they are never created, they only
    // keep ids of different kinds apart.

    /// <summary>
    /// Tag of a camera's id.
    /// </summary>
    public sealed class CameraId { private CameraId() { } }

    /// <summary>
    /// Tag of a role's id.
    /// </summary>
    public sealed class RoleId { private RoleId() { } }

    /// <summary>
    /// Tag of an agent's id.
    /// </summary>
    public sealed class AgentId { private AgentId() { } }

    /// <summary>
    /// Tag of a server's id.
    /// </summary>
    public sealed class ServerId { private ServerId() { } }
}
