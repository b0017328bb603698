// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityItem; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base of the items that show an entity: its id, type and state, refreshed when the entity changes.
    /// </summary>
    public class EntityItem : DependencyObject
    {
        public EntityItem(IDatastoreProxy proxy, IBOEntity entity)
        {
            Proxy = proxy;
            Entity = entity;
        }

        public IDatastoreProxy Proxy { get; }

        public IBOEntity Entity { get; protected set; }

        public virtual Guid Guid => Entity?.EntityGuid ?? Guid.Empty;

        public virtual EntityType Type => Entity?.EntityType ?? EntityType.Unknown;

        /// <summary>
        /// Reads the entity's state again.
        /// </summary>
        public virtual void Update()
        {
            UpdateIcon();
        }

        public virtual void UpdateIcon()
        {
        }

        protected virtual void OnNameChanged()
        {
        }

        protected virtual void OnIsOfflineChanged()
        {
        }

        protected virtual void OnIsFederatedChanged()
        {
        }

        protected virtual void OnHasWarningsChanged()
        {
        }

        /// <summary>
        /// Called when these parts of the entity changed.
        /// </summary>
        protected virtual void OnInvalidated(ValidFlags flags)
        {
            Update();
        }
    }
}
