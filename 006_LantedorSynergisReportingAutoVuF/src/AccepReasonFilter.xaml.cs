/*
 * Builds a two-level check tree of accept reason groups and their reasons from the license plate
 * management settings, and turns the checked nodes into an AcceptReasonCriteria value. Initialize
 * rebuilds the group nodes and binds them to the tree view. A checkbox click calls RefreshValue,
 * which sets Value from GetSelectedItems, and OnValueChanged then rebuilds the summary from the
 * tree. InitializeValue goes the other way and restores checks from a saved criteria. A group
 * whose reasons are all checked is stored with an empty value list, and restoring reads that list
 * back as the whole group.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.LicensePlateManagement.Common.Xml;
    using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Directory.Proxy.Helpers;
    using Lantedor.Synergis.Windows.Data.Events;

    /// <summary>
    /// Interaction logic for AcceptReasonFilter.xaml
    /// </summary>
    public partial class AcceptReasonFilter : FilterBase
    {
        /// <summary>
        /// Holds only group nodes, and reasons live as their children; the same instance is cleared
        /// and refilled on each Initialize and is the tree view's items source.
        /// </summary>
        private readonly ObservableCollection<AcceptReasonNode> m_nodes = new ObservableCollection<AcceptReasonNode>();

        public AcceptReasonFilter()
        {
            InitializeComponent();
        }

        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            UpdateSummary();
        }

        private void OnCheckBoxClick(object sender, RoutedEventArgs e)
        {
            RefreshValue();
        }

        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            // Clearing first means a repeated Initialize replaces the groups instead of appending
            // duplicates.
            m_nodes.Clear();
            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
            {
                var lpmProperties = systemConfiguration.GetLicensePlateManagementSettings();
                if (lpmProperties == null)
                    return;

                foreach (AcceptReasonsGroupXml headerCustomField in lpmProperties.AcceptReasonsSettings.AcceptReasonsGroups)
                {
                    // A group node's Value is the attribute key that later becomes
                    // MetaFieldFilter.KeyName, while each child's Value is an attribute value that
                    // goes into that filter's Values.
                    var node = new AcceptReasonNode(headerCustomField.GroupName, headerCustomField.AttributeKey, headerCustomField.Index);
                    foreach (var value in headerCustomField.AcceptReasons)
                    {
                        // The parent link lets a child's selection change ask its group to update
                        // its check state.
                        var child = new AcceptReasonNode(node, value.Label, value.AttributeValue, value.Index);
                        node.Add(child);
                    }
                    m_nodes.Add(node);
                }
            }
            m_treeView.ItemsSource = m_nodes;
        }

        public override void Reset()
        {
            base.Reset();

            // Unchecks and collapses the groups before Value is cleared, so the tree and the value
            // agree on an empty selection.
            SetSelectedItems(null);
            Value = null;
        }

        protected override void InitializeValue()
        {
            // A null Value, or one of another type, becomes null here and only clears the tree.
            SetSelectedItems(Value as AcceptReasonCriteria);
            UpdateSummary();
            ValidateState();
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();
            Value = GetSelectedItems();
        }

        /// <summary>
        /// Walks the selected groups and emits one MetaFieldFilter per group. Example: a group with
        /// reasons A, B, C where A and C are checked gives KeyName = group key and Values = {A, C};
        /// with all three checked, Values stays empty, meaning the whole group. Unselected groups
        /// add nothing, so no selection gives an empty list, never null.
        /// </summary>
        private AcceptReasonCriteria GetSelectedItems()
        {
            var criteria = new AcceptReasonCriteria();

            foreach (var node in m_nodes)
            {
                if (node.IsSelected)
                {
                    var filter = new MetaFieldFilter { KeyName = node.Value };
                    // All is true for a group with no children, so such a group also yields an
                    // empty value list.
                    var hasSelectedAllValue = node.Children.All(t => t.IsSelected);
                    if (!hasSelectedAllValue)
                    {
                        foreach (var value in node.Children)
                        {
                            if (value.IsSelected)
                            {
                                filter.Values.Add(value.Value);
                            }
                        }
                    }
                    criteria.AcceptReasons.Add(filter);
                }
            }

            return criteria;
        }

        /// <summary>
        /// A group whose filter has no values restores with all of its children checked, since
        /// it was saved as the whole group.
        /// </summary>
        private void SetSelectedItems(AcceptReasonCriteria criteria)
        {
            // Starting from a cleared tree keeps groups that are absent from the criteria
            // unchecked and collapsed.
            ClearItems();

            if (criteria != null)
            {
                foreach (var item in m_nodes)
                {
                    // Groups are matched by key; if the criteria holds the same key twice, only
                    // the first filter is used.
                    var filter = criteria.AcceptReasons.FirstOrDefault(f => f.KeyName == item.Value);
                    var isExpanded = false;
                    if (filter != null)
                    {
                        // check only the item in filter
                        foreach (var value in item.Children)
                        {
                            // Example: saved Values = {B} checks only B among A, B, C.
                            var isChecked = !filter.Values.Any() || filter.Values.Contains(value.Value);
                            value.IsSelected = isChecked;
                            if (isChecked)
                                isExpanded = true;
                        }
                    }
                    // A group is expanded only when at least one of its reasons ended up checked.
                    item.IsExpanded = isExpanded;
                }
            }
        }


        private void ClearItems()
        {
            foreach (var item in m_nodes)
            {
                item.IsSelected = false;
                item.IsExpanded = false;
            }
        }

        #region Summary

        /// <summary>
        /// Reads the tree itself rather than Value. No groups sets Summary to null and ShortSummary
        /// to resource 5712; one group shows its key name; for three groups resource 1811 is
        /// formatted with 3. ShortSummary is assigned only in the empty branch.
        /// </summary>
        protected override void UpdateSummary()
        {
            var items = GetSelectedItems();

            if (items == null || items.AcceptReasons.Count == 0)
            {
                Summary = null;
                ShortSummary = Sentinel.Resources.TLanguage.GetString(5712);
            }
            else if (items.AcceptReasons.Count == 1)
            {
                // metafiled name
                Summary = items.AcceptReasons[0].KeyName;
            }
            else
            {
                Summary = string.Format(TLanguage.GetString(1811), items.AcceptReasons.Count);
            }
        }

        #endregion

        #region Warning Support

        protected override void UpdateWarnings()
        {
            Warnings.Clear();

            var criteria = Value as AcceptReasonCriteria;
            // A null Value makes the lifted comparison false, so the warning appears only for an
            // applied criteria whose list is actually empty.
            if (IsApplied && criteria?.AcceptReasons.Count == 0)
            {
                // report won't run if no accept reason are selected
                this.Warnings.Add(new Warning(this.Title, Sentinel.Resources.TLanguage.GetString(4221)));
            }
        }

        #endregion

        #region State

        protected override void ValidateState()
        {
            var criteria = Value as AcceptReasonCriteria;
            // A null or other-typed Value compares as false, so the state is valid only when at
            // least one group is selected.
            IsStateValid = criteria?.AcceptReasons.Count > 0;
        }

        #endregion
    }

    /// <summary>
    /// Serves both as a group node, which has no parent, and as a reason node under a group.
    /// </summary>
    internal sealed class AcceptReasonNode : ItemTreeNode
    {
        #region Public Properties

        /// <summary>
        /// Casts the base item list, so any item that is not an AcceptReasonNode makes enumeration
        /// throw.
        /// </summary>
        public System.Collections.Generic.IEnumerable<AcceptReasonNode> Children => m_items.Cast<AcceptReasonNode>();

        public string Value { get; private set; }

        #endregion

        #region Construction

        public AcceptReasonNode(string text, string value, int priority)
        {
            Value = value;
            Text = text;
            Priority = priority;
        }

        public AcceptReasonNode(AcceptReasonNode parent, string text, string value, int priority)
            : this(text, value, priority)
        {
            Parent = parent;
        }

        #endregion

        #region Overriden Methods

        protected override void OnIsSelectedChanged()
        {
            base.OnIsSelectedChanged();

            // Only reason nodes have a parent, so only their changes push a check-state update up
            // to the group.
            if (Parent != null)
            {
                // Update check state for parent.
                Parent.UpdateCheckState();
            }
        }

        #endregion
    }
}
