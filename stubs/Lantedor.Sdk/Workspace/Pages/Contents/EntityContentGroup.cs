// Stand-in for the SDK's Lantedor.Sdk.Workspace.Pages.Contents.EntityContentGroup, tile content that shows one entity (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Workspace.Pages.Contents
{
    public class EntityContentGroup
    {
        public EntityContentGroup(Guid entityId)
        {
            EntityId = entityId;
        }

        public Guid EntityId { get; private set; }
    }
}
