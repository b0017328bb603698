// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOSystemConfiguration
    {
        /// <summary>
        /// The XML of one owner's element of the system configuration, or null.
        /// </summary>
        string GetSystemConfigElement(SystemConfigurationType type, Guid owner);

        /// <summary>
        /// Every owner's element of that type, or null.
        /// </summary>
        List<SystemConfigData> GetSystemConfigElements(SystemConfigurationType type);
    }
}
