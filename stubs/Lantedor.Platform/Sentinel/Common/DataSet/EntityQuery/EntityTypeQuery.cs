// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityTypeQuery; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Asks for every entity of the given types.
    /// </summary>
    public class EntityTypeQuery : IEntityQuery
    {
        public List<EntityType> QueryTypeData { get; } = new List<EntityType>();
    }
}
