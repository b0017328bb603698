// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.EntityType; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityType
    {
        Camera,
        AccessPoint,
        AccessPointGroup,
        Application,
        Area,
        Badge,
        CameraOperation,
        Cardholder,
        CardholderGroup,
        Credential,
        CustomEntity,
        Device,
        Directory,
        EntityConfiguration,
        HardwareManufacturer,
        Host,
        LprUnit,
        ManagementGateway,
        Network,
        None,
        Partition,
        Role,
        SchedulableEntity,
        SecurityRole,
        State,
        SystemConfig,
        SystemConfiguration,
        Unknown,
        User,
        UserGroup,
        UserTask
    }
}
