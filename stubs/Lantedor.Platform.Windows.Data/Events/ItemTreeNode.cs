// Stand-in for the host's Lantedor.Synergis.Windows.Data.Events.ItemTreeNode; the host is not shipped.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Windows.Data.Events
{
    /// <summary>
    /// A checkable node of a tree of items, with its children.
    /// </summary>
    public class ItemTreeNode
    {
        protected readonly List<ItemTreeNode> m_items = new List<ItemTreeNode>();

        private bool m_isSelected;

        public ItemTreeNode Parent { get; set; }

        public string Text { get; set; }

        public int Priority { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (m_isSelected != value)
                {
                    m_isSelected = value;
                    OnIsSelectedChanged();
                }
            }
        }

        public void Add(ItemTreeNode item)
        {
            m_items.Add(item);
        }

        /// <summary>
        /// Checks this node when any of its children is checked.
        /// </summary>
        public void UpdateCheckState()
        {
            IsSelected = m_items.Any(item => item.IsSelected);
        }

        protected virtual void OnIsSelectedChanged()
        {
        }
    }
}
