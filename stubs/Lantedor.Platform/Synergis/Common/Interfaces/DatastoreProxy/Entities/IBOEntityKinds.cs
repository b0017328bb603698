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
    }

    public interface IBOVideoEncoderDevice : IBODevice
    {
    }

    public interface IBOAccessPoint : IBOEntity
    {
        AccessPointType AccessPointType { get; }
    }

    public interface IBOArea : IBOEntity
    {
    }

    public interface IBOCredential : IBOEntity
    {
    }

    public interface IBOCardholder : IBOEntity
    {
    }

    public interface IBORole : IBOEntity
    {
        Guid RoleType { get; }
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
    }

    public interface IBOAgent : IBOEntity
    {
    }

    public partial interface IBOUser : IBOEntityWithPrivileges
    {
        string XmlLayouts { get; }

        DateTime PasswordLastModified { get; }
    }
}
