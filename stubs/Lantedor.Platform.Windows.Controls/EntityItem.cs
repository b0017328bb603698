// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityItem; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base of the items that show an entity: its id, type and state, refreshed when the entity changes.
    /// </summary>
    public class EntityItem : DependencyObject
    {
        protected IDatastoreProxy m_proxy;

        protected IBOEntity m_boEntity;

        protected Guid m_entityIdentifier;

        protected ImageSize m_iconSize;

        string m_name;

        bool m_isOffline;

        bool m_isFederated;

        bool m_hasWarnings;

        protected EntityItem()
        {
        }

        public EntityItem(IDatastoreProxy proxy, IBOEntity entity)
        {
            m_proxy = proxy;
            m_boEntity = entity;
            m_entityIdentifier = entity?.EntityGuid ?? Guid.Empty;
        }

        public EntityItem(IDatastoreProxy proxy, Guid entityGuid)
            : this(proxy, proxy?.EntityManager.GetEntity<IBOEntity>(entityGuid))
        {
            m_entityIdentifier = entityGuid;
        }

        public IDatastoreProxy Proxy => m_proxy;

        public IBOEntity Entity => m_boEntity;

        public virtual Guid Guid => m_entityIdentifier;

        public virtual EntityType Type => m_boEntity?.EntityType ?? EntityType.Unknown;

        public int LogicalId { get; set; }

        public ImageSource Icon { get; set; }

        public string Name
        {
            get => m_name;
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    OnNameChanged();
                }
            }
        }

        public bool IsOffline
        {
            get => m_isOffline;
            set
            {
                if (m_isOffline != value)
                {
                    m_isOffline = value;
                    OnIsOfflineChanged();
                }
            }
        }

        public bool IsFederated
        {
            get => m_isFederated;
            set
            {
                if (m_isFederated != value)
                {
                    m_isFederated = value;
                    OnIsFederatedChanged();
                }
            }
        }

        public bool HasWarnings
        {
            get => m_hasWarnings;
            set
            {
                if (m_hasWarnings != value)
                {
                    m_hasWarnings = value;
                    OnHasWarningsChanged();
                }
            }
        }

        /// <summary>
        /// Reads the entity's state again.
        /// </summary>
        public virtual void Update()
        {
            if (m_boEntity != null)
            {
                Name = RetrieveName();
            }

            UpdateIcon();
        }

        public virtual void UpdateIcon()
        {
        }

        /// <summary>
        /// The name shown for the entity.
        /// </summary>
        protected virtual string RetrieveName() => m_boEntity?.Name ?? string.Empty;

        /// <summary>
        /// Tells the item that these parts of its entity changed.
        /// </summary>
        public void RaiseInvalidated(ValidFlags flags)
        {
            OnInvalidated(flags);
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
