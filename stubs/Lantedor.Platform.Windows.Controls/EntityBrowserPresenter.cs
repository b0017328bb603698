// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserPresenter; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enums;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Drives an entity browser: its view (provider), its options and the checked (member) items.
    /// </summary>
    public class EntityBrowserPresenter : IEntityBrowserPresenter
    {
        readonly List<BrowserItem> m_members = new List<BrowserItem>();

        public EntityBrowserProvider Provider { get; set; }

        public Type ViewType { get; set; }

        public IEntityTypeCollectionData EntityTypes { get; } = new EntityTypeCollectionData();

        public List<Guid> ExcludedEntities { get; set; } = new List<Guid>();

        public EntityBrowserSorting Sorting { get; set; }

        public bool AllowSharedEntities { get; set; } = true;

        public bool AllowSynchronizedEntities { get; set; } = true;

        public bool AreOfflineEntitiesShown { get; set; } = true;

        public bool AutoCheckChildren { get; set; }

        public bool AutoCheckParent { get; set; }

        public bool ShowOnlyCheckedEntities { get; set; }

        public bool IsCheckingInternal { get; set; }

        public bool IsClearingFilter { get; set; }

        public bool IsQuerying { get; protected set; }

        public bool IsRefreshing { get; protected set; }

        /// <summary>
        /// The filter of the items shown (all of them here).
        /// </summary>
        public bool FilterEntity(object item) => true;

        public bool IsSelectable(BrowserItem item) => Provider?.IsSelectable(item) ?? true;

        public static bool IsUnderSearchResult(BrowserItem item) => true;

        public bool ContainsMember(BrowserItem item) => m_members.Contains(item);

        public void AddMember(BrowserItem item)
        {
            if (!m_members.Contains(item))
            {
                m_members.Add(item);
            }
        }

        public void RemoveMember(BrowserItem item, bool byUser, bool alsoClearUserSelection)
        {
            m_members.Remove(item);
        }

        public void RemoveChildren(BrowserItem item, bool removeRoot)
        {
        }

        public void CheckItemIfNeeded(BrowserItem item)
        {
        }

        public void SetCheck(BrowserItem item)
        {
        }

        public void DoUpdateParentCheck()
        {
        }

        public void ClearChecks()
        {
            m_members.Clear();
        }

        public void RefreshView()
        {
        }
    }
}
