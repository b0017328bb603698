// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities (IBOUserGroup, IBODevice, IBOVideoEncoderDevice, IBOAccessPoint, IBOArea, IBOCredential, IBOCardholder, IBORole, IBOCustomEntity, IBOCamera, IBODoor, IBOAgent, IBOUser); the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.AccessControl.DataModel;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUserGroup : IBOEntity
    {
    }

    public interface IBODevice : IBOEntity
    {
        DeviceType DeviceType { get; }

        bool IsInput { get; }

        bool IsOutput { get; }

        InputState InputState { get; }

        OutputState OutputState { get; }

        /// <summary>
        /// The device this one is physically attached to (the encoder of a camera...).
        /// </summary>
        Guid PhysicalParent { get; }
    }

    public interface IBOVideoEncoderDevice : IBODevice
    {
        Guid CameraId { get; }
    }

    public interface IBOAccessPoint : IBOEntity
    {
        AccessPointType AccessPointType { get; }

        DeviceState DeviceState { get; }

        /// <summary>
        /// The access point group (door, elevator...) the access point belongs to.
        /// </summary>
        Guid GetParentAPG();
    }

    /// <summary>
    /// An area, which can have a map.
    /// </summary>
    public interface IBOArea : IBOEntity, IBOSupportMaps
    {
        Guid Map { get; }

        bool IsFederatedDirectory { get; }

        EntityOwners Owners { get; }
    }

    public interface IBOCredential : IBOEntity
    {
        Guid Cardholder { get; }
    }

    public interface IBOCardholder : IBOEntity
    {
        List<Guid> Credentials { get; }

        string FirstName { get; }

        string LastName { get; }
    }

    public interface IBORole : IBOEntity
    {
        Guid RoleType { get; }

        Guid AssociatedRootArea { get; }
    }

    public interface IBOCustomEntity : IBOEntity
    {
        Guid CustomEntityType { get; }
    }

    public interface IBOCamera : IBOEntity
    {
    }

    public interface IBODoor : IBOEntity
    {
        List<Guid> Children { get; }
    }

    public interface IBOAgent : IBOEntity
    {
        /// <summary>
        /// The role the agent runs for.
        /// </summary>
        Guid RoleId { get; }
    }

    public interface IBOUser : IBOPrivilegedEntity
    {
        string XmlLayouts { get; }

        DateTime PasswordLastModified { get; }

        /// <summary>
        /// Days a password stays valid; 0 when it never expires.
        /// </summary>
        int PasswordExpiration { get; }

        TimeSpan AutoLogOffDuration { get; }

        TimeSpan GetTimespanBeforePasswordExpires();

        bool IsGranted(Privilege privilege);

        void GetAllParents(ref List<Guid> parents, bool recursive);

        /// <summary>
        /// The user's default map, or an area whose map is used.
        /// </summary>
        Guid DefaultMapId { get; }

        /// <summary>
        /// True when the user's report times are in the devices' time zones.
        /// </summary>
        bool QueryUsingDeviceTimeZones { get; }
    }
}
