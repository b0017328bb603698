// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.MapFieldsCollectionHelper; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// Reads the fields of events about map entities.
    /// </summary>
    public static class MapFieldsCollectionHelper
    {
        /// <summary>
        /// Whether the event's alarm has the entity attached.
        /// </summary>
        public static bool IsAttachedToAlarm(IWorkspace workspace, Guid entityId, FieldsCollection fields) => false;

        /// <summary>
        /// Whether the entity is the source of the event.
        /// </summary>
        public static bool IsSourceOf(Guid entityId, FieldsCollection fields) => false;
    }
}
