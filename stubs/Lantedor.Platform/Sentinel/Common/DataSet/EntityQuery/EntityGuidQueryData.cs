// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityGuidQueryData; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// One entity of an <see cref="EntityGuidQuery"/>.
    /// </summary>
    public class EntityGuidQueryData
    {
        public EntityGuidQueryData(Guid entityGuid, EntityType entityType, ValidFlags validFlags)
        {
            EntityGuid = entityGuid;
            EntityType = entityType;
            ValidFlags = validFlags;
        }

        public Guid EntityGuid { get; }

        public EntityType EntityType { get; }

        public ValidFlags ValidFlags { get; }
    }
}
