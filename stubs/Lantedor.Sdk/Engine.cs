// Stand-in for the SDK's engine (Workspace.Sdk), the client's link to the system's entities and actions (the host SDK is not shipped).
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Entities;

namespace Lantedor.Sdk
{
    public class Engine
    {
        private readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        public Engine()
        {
            SystemConfiguration systemConfiguration = new SystemConfiguration();
            _entities[systemConfiguration.Guid] = systemConfiguration;
            ActionManager = new ActionManager();
        }

        public ActionManager ActionManager { get; private set; }

        /// <summary>
        /// Logs on to the system's directory with a user's credentials; the stand-in has no directory to ask and
        /// takes the logon as granted for a named user.
        /// </summary>
        public bool LogOn(string directory, string userName, string password)
        {
            return !string.IsNullOrEmpty(userName);
        }

        /// <summary>The entity with this GUID, or null when the system has none.</summary>
        public Entity GetEntity(Guid guid)
        {
            Entity entity;
            return _entities.TryGetValue(guid, out entity) ? entity : null;
        }

        /// <summary>
        /// Adds an entity to the system, as the Config Tool does when an administrator creates one (for a plug-in,
        /// a CustomEntity of its registered type with its settings text); an entity with the same GUID is replaced.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            _entities[entity.Guid] = entity;
        }
    }
}
