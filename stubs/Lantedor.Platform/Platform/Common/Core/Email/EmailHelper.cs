// Stand-in for the host's Lantedor.Platform.Common.Core.Email.EmailHelper; the host is not shipped.
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Common.Core.Email
{
    public static class EmailHelper
    {
        public static EntityTypeData GetSourceEntityType(EventTypeData sourceEventType, EntityTypeData sourceEntityType) => sourceEntityType;

        public static EntityTypeData GetConditionalEntityType(EventTypeData sourceEventType, EntityTypeData sourceEntityType, EntityTypeData conditionalEntityType) => conditionalEntityType;

        /// <summary>
        /// True when every field placeholder of the text fits the event and entity types.
        /// </summary>
        public static bool Validate(IDatastoreProxy proxy, string text, EventTypeData sourceEventType, EntityTypeData sourceEntityType, EntityTypeData conditionalEntityType) => false;
    }
}
