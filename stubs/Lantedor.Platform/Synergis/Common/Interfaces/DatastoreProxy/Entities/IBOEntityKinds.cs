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

    public partial interface IBODevice : IBOEntity
    {
        DeviceType DeviceType { get; }
    }

    public partial interface IBOVideoEncoderDevice : IBODevice
    {
    }

    public partial interface IBOAccessPoint : IBOEntity
    {
        AccessPointType AccessPointType { get; }
    }

    public partial interface IBOArea : IBOEntity
    {
    }

    public partial interface IBOCredential : IBOEntity
    {
    }

    public partial interface IBOCardholder : IBOEntity
    {
    }

    public partial interface IBORole : IBOEntity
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

    public partial interface IBODoor : IBOEntity
    {
    }

    public partial interface IBOAgent : IBOEntity
    {
    }

    public partial interface IBOUser : IBOEntityWithPrivileges
    {
        string XmlLayouts { get; }

        DateTime PasswordLastModified { get; }
    }
}
