/*
 * Holds one diagnostic issue raised against an entity as a persisted model, with a severity, a
 * message, details and an auto-clear mode. Clone copies every field into a new instance. IsSameId
 * treats two diagnostics as the same issue when both the entity GUID and the diagnostic Id match,
 * and ignores FriendlyId and the content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.UnitAssistant.Interface.Persistence;

namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    public class EntityDiagnostic: IPersistedModel<EntityDiagnostic>
    {
        public EntityDiagnostic(Guid id, string friendlyId, Guid entityGuid, EntityIssueSeverity severity, String message, String details, AutoClearMode autoClearMode)
        {
            Id = id;
            FriendlyId = friendlyId;
            EntityGuid = entityGuid;
            Severity = severity;
            Message = message;
            Details = details;
            AutoClearMode = autoClearMode;
        }

        /// <summary>
        /// Kept private for serializers, which create the object through it and then fill the
        /// public setters.
        /// </summary>
        [SuppressMessage( "Minor Code Smell", "S1144:Unused private types or members should be removed", Justification = "Used for serialization/deserialization purposes" )]
        private EntityDiagnostic()
        { }

        public Guid Id { get; set; }
        public String FriendlyId { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityIssueSeverity Severity { get; set; }
        public String Message { get; set; }
        public String Details { get; set; }
        public AutoClearMode AutoClearMode { get; set; }

        public EntityDiagnostic Clone()
        {
            return new EntityDiagnostic(Id, FriendlyId, EntityGuid, Severity, Message, Details, AutoClearMode);
        }

        public bool IsSameId(EntityDiagnostic other)
        {
            return EntityGuid == other.EntityGuid && Id == other.Id;
        }

    }
}
