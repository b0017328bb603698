// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Asks the directory for the given parts (valid flags) of the given entities.
    /// </summary>
    public class EntityGuidQuery : IEntityQuery
    {
        public Dictionary<Guid, EntityGuidQueryData> QueryData { get; } = new Dictionary<Guid, EntityGuidQueryData>();

        public void AddQuery(Guid entityGuid, EntityType entityType, ValidFlags validFlags)
        {
            QueryData[entityGuid] = new EntityGuidQueryData(entityGuid, entityType, validFlags);
        }
    }
}
