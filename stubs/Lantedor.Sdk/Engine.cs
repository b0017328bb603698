// Stand-in for the SDK's engine (Workspace.Sdk), the client's link to the system's entities and actions (the host SDK is not shipped).
using System;
using System.Collections.Generic;
using System.Text;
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

        /// <summary>
        /// The user to whom the system's directory gave this web token (the token of a signed-in user for the
        /// system's web services), or null when the directory did not give it. The stand-in has no directory to
        /// ask: its tokens name their user and directory (the Base64 of the UTF-8 text "user@directory"), and a
        /// token is taken as given by the directory it names.
        /// </summary>
        public string GetWebTokenUserName(string directory, string webToken)
        {
            string text;
            try
            {
                text = Encoding.UTF8.GetString(Convert.FromBase64String(webToken ?? string.Empty));
            }
            catch (FormatException)
            {
                return null;
            }

            int at = text.LastIndexOf('@');
            return at > 0 && string.Equals(text.Substring(at + 1), directory, StringComparison.OrdinalIgnoreCase) ? text.Substring(0, at) : null;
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
