// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration : IBOEntity
    {
        Guid UnitAssistantId { get; }

        bool IsEnabledAuditLog(Guid activityType);

        ITLicenseInfo License { get; }

        /// <summary>
        /// How many of the item the system uses; -1 when it does not apply.
        /// </summary>
        int GetLicenseItemUsage(LicenseItem item);

        /// <summary>
        /// How many of the item the license allows; -1 when it does not apply.
        /// </summary>
        int GetLicenseItemMaxUsage(LicenseItem item);

        /// <summary>
        /// The XML of one element of the system configuration, or null.
        /// </summary>
        string GetSystemConfigElement(SystemConfigurationType type);

        List<Guid> RootPartitions { get; }

        Guid DefaultNetwork { get; }

        int PasswordExpiryNotificationPeriod { get; }

        CustomEntityTypeDescriptor GetCustomEntityTypeDescriptor(Guid customEntityType);

        CustomActionTypeDescriptor GetCustomActionTypeDescriptor(Guid customActionType);

        /// <summary>
        /// The XML of one owner's element of the system configuration, or null.
        /// </summary>
        string GetSystemConfigElement(SystemConfigurationType type, Guid owner);

        /// <summary>
        /// Every owner's element of that type, or null.
        /// </summary>
        List<SystemConfigData> GetSystemConfigElements(SystemConfigurationType type);

        /// <summary>
        /// The role that manages the maps.
        /// </summary>
        Guid MapManagerId { get; }
    }
}
