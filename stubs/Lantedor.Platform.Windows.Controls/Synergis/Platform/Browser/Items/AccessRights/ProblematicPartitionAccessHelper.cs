// Stand-in for the host's Lantedor.Synergis.Platform.Browser.Items.AccessRights.ProblematicPartitionAccessHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Platform.Browser.Items.AccessRights
{
    /// <summary>
    /// Finds the partitions an entity lacks access to and offers to grant them.
    /// </summary>
    public static class ProblematicPartitionAccessHelper
    {
        public static Task<PartitionData> GetPartitionDataAsync(IDatastoreProxy proxy, IBOEntityWithPrivileges privilegedEntity) => Task.FromResult(new PartitionData());

        /// <summary>
        /// Asks the user to grant the missing partitions; true when access was fixed.
        /// </summary>
        public static bool ShowFixDialog(List<string> topMissingPartitionNames, Window owner, Action acceptAction, Action customAction) => false;
    }
}
