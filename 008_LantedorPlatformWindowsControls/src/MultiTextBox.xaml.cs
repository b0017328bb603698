/*
 * Keeps two views of one text list in step: the bindable TextEntries strings and the TextBoxItems
 * wrappers that are shown and edited in m_lvItems. Replacing TextEntries, or changing it from
 * outside, rebuilds every item from the strings. Adding, deleting or finishing an edit on an item
 * rewrites TextEntries from the items. The m_state flag records which direction a sync is running,
 * so the other direction ignores the echo that sync causes. Collection and item events go through
 * weak event managers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;


namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A MultiTextBox control.
    /// </summary>
    /// <include file="MultiTextBox.xml" path='docs/members[@name="MultiTextBox"]/MultiTextBox/*'/>
    public partial class MultiTextBox : UserControl
    {
        #region Nested Types

        /// <summary>
        /// Marks which sync is in progress; each sync method refuses to run while the opposite one
        /// is active, which stops the two collections from rewriting each other in a loop.
        /// </summary>
        private enum State
        {
            Idle = 0,
            LocalTextEntriesUpdate = 1,
            LocalTextBoxItemsUpdate = 2
        };

        /// <summary>
        /// A valid entry in the <see cref="MultiTextBox"/> .
        /// </summary>
        public sealed class TextBoxItem : DependencyObject
        {
            #region Fields
            #endregion

            #region Dependency Properties
            public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool),
                typeof(TextBoxItem), new PropertyMetadata(false, OnPropertyIsInEditModeChanged));

            public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
                typeof(TextBoxItem), new PropertyMetadata(string.Empty, OnPropertyTextChanged));
            #endregion

            #region Properties
            public bool IsInEditMode
            {
                get { return (bool)GetValue(IsInEditModeProperty); }
                set { SetValue(IsInEditModeProperty, value); }
            }

            public string Text
            {
                get { return (string)GetValue(TextProperty); }
                set { SetValue(TextProperty, value); }
            }
            #endregion

            #region Events
            /// <summary>
            /// Raised after either Text or IsInEditMode changes; WPF calls the property-changed
            /// callbacks only when the new value differs, so assigning the same text again raises
            /// nothing.
            /// </summary>
            public event EventHandler Modified;
            #endregion

            #region Constructors
            public TextBoxItem()
            {
            }

            /// <summary>
            /// Setting Text here raises Modified before any handler can be attached, so the owner
            /// is not told of it; AddTextBoxItem subscribes afterwards.
            /// </summary>
            public TextBoxItem(string text)
            {
                Text = text;
            }
            #endregion

            #region Private Methods
            private void OnEditModeChanged()
            {
                Modified?.Invoke(this, EventArgs.Empty);
            }

            private void OnTextChanged()
            {
                Modified?.Invoke(this, EventArgs.Empty);
            }

            private static void OnPropertyIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                (sender as TextBoxItem)?.OnEditModeChanged();
            }

            private static void OnPropertyTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                (sender as TextBoxItem)?.OnTextChanged();
            }
            #endregion
        }
       
        #endregion

        #region Fields

        private State m_state;
        
        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty MaxListHeightProperty = DependencyProperty.Register("MaxListHeight", typeof(double),
            typeof(MultiTextBox), new PropertyMetadata(Double.PositiveInfinity));

        public static readonly DependencyProperty PlaceHolderTextProperty = DependencyProperty.Register("PlaceHolderText", typeof(string),
            typeof(MultiTextBox), new PropertyMetadata(String.Empty));
        
        /// <summary>
        /// The coerce callback runs before each store, so the old collection's handler is removed
        /// while the old value is still readable; the changed callback then rebuilds the items and
        /// subscribes the new collection.
        /// </summary>
        public static readonly DependencyProperty TextEntriesProperty = DependencyProperty.Register("TextEntries", typeof(ObservableCollection<string>), typeof(MultiTextBox), // Is not READONLY
            new PropertyMetadata(null, OnTextEntriesPropertyChanged, BeforeTextEntriesPropertyChanged));
        #endregion

        #region Properties
        public double MaxListHeight
        {
            get { return (double)GetValue(MaxListHeightProperty); }
            set { SetValue(MaxListHeightProperty, value); }
        }

        public string PlaceHolderText
        {
            get { return (string)GetValue(PlaceHolderTextProperty); }
            set { SetValue(PlaceHolderTextProperty, value); }
        }

        public ObservableCollection<string> TextEntries
        {
            get { return (ObservableCollection<string>)GetValue(TextEntriesProperty); }
            set { SetValue(TextEntriesProperty, value); }
        }

        /// <summary>
        /// The control owns this list and never replaces it; the sync methods only clear and refill
        /// it.
        /// </summary>
        public ObservableCollection<TextBoxItem> TextBoxItems { get; } = new ObservableCollection<TextBoxItem>();
        #endregion
       
        #region Constructors
        public MultiTextBox()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Methods

        private static void OnTextEntriesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This is called after the property is modified. Subscription is done here, 
            // only if the incoming collection is valid.
            (d as MultiTextBox)?.SyncTextBoxItemsWithTextEntries();
            (d as MultiTextBox)?.SubscribeTextEntries();
        }

        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The item starts in edit mode and is not written to TextEntries yet; once editing
            // ends, OnItemModified drops it if it is still empty or copies it out. IsInEditMode is
            // set in the initializer before the subscription exists, so that first change is not
            // handled.
            var item = new TextBoxItem { IsInEditMode = true };
            AddTextBoxItem(item);
            // Moving the view's current item to the end lets ScrollIntoView bring the new row on
            // screen before it is selected.
            m_lvItems.Items.MoveCurrentToLast();
            m_lvItems.ScrollIntoView(m_lvItems.Items.CurrentItem);
            m_lvItems.SelectedItem = item;
            e.Handled = true;
        }

        private void OnCommandDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_lvItems.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Copied first because each removal changes SelectedItems while it is being walked;
            // each RemoveTextBoxItem also rewrites TextEntries, so deleting three items rewrites
            // it three times.
            var selectedItems = new List<TextBoxItem>(m_lvItems.SelectedItems.OfType<TextBoxItem>());
            foreach (var item in selectedItems)
            {
                RemoveTextBoxItem(item);
            }

            e.Handled = true;
        }
       
        private void OnItemModified(object sender, EventArgs e)
        {
            var item = sender as TextBoxItem;
            if (item == null)
                return;

            // While an item is being edited, its changes only select it; TextEntries stays
            // untouched until edit mode is left.
            if (item.IsInEditMode)
            {
                m_lvItems.SelectedItem = item;
                return;
            }

            // Empty items are removed before syncing, so a cleared or never-filled entry does not
            // reach TextEntries as an empty string.
            RemoveEmptyItems();
            SyncTextEntriesWithItems();
        }

        private void OnListLoaded(object sender, RoutedEventArgs e)
        {
            // Collapsing the GridView header row presenter hides the column headers; if the
            // template has none, nothing happens.
            var hdr = GetListHeader();
            if (hdr != null)
                hdr.Visibility = Visibility.Collapsed;
        }

        private void OnTextEntriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // this is called when the TextEntries is modified externally.
            if (m_state == State.LocalTextEntriesUpdate)
                return;

            // Reached only for changes made outside the control, since the control's own Clear and
            // Add calls arrive while m_state is LocalTextEntriesUpdate.
            SyncTextBoxItemsWithTextEntries();
        }

        private static object BeforeTextEntriesPropertyChanged(DependencyObject d, object baseValue)
        {
            // This is called before the property is modified. Unsubscribtion of the collection changed should be made here
            // even if the incoming collection is not valid.
            if (!ReferenceEquals((d as MultiTextBox)?.TextEntries, baseValue))
                (d as MultiTextBox)?.UnSubscribeTextEntries();
            // The value is returned unchanged, because this callback is used only for its side
            // effect. When the same collection is assigned again, the subscription is kept, since
            // WPF raises no property change in that case.
            return baseValue;
        }
        
        #region Helpers
        private static GridViewHeaderRowPresenter GetListHeaderRecursive(DependencyObject parent)
        {
            if (parent == null)
                return null;

            // Depth-first search of the visual tree; the first GridViewHeaderRowPresenter in child
            // order wins, and null comes back when the tree has not been built.
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as GridViewHeaderRowPresenter
                             ?? GetListHeaderRecursive(child);
                if (result != null)
                    return result;
            }
            return null;
        }

        private void AddTextBoxItem(TextBoxItem item)
        {
            if (item == null)
                return;

            // Adding does not write to TextEntries; the caller's flow decides when that happens.
            TextBoxItems.Add(item);
            SubscribeItemChanged(item);
        }

        private GridViewHeaderRowPresenter GetListHeader()
        {
            return GetListHeaderRecursive(m_lvItems);
        }

        private void RemoveEmptyItems()
        {
            // Items still in edit mode are kept even when empty, so the row being typed into is
            // not removed; ToList takes the matches before removal alters the collection.
            var itemsToRemove = TextBoxItems.Where(item => item.IsInEditMode == false && String.IsNullOrEmpty(item.Text)).ToList();
            foreach (var item in itemsToRemove)
            {
                RemoveTextBoxItem(item);
            }
        }

        private void RemoveTextBoxItem(TextBoxItem item)
        {
            if (item == null)
                return;

            UnsubscribeItemChanged(item);
            TextBoxItems.Remove(item);
            // During a rebuild this call returns at once because m_state is
            // LocalTextBoxItemsUpdate; otherwise removing the old items would clear TextEntries
            // while it is being read back.
            SyncTextEntriesWithItems();
        }

        private void SyncTextBoxItemsWithTextEntries()
        {
            if (m_state == State.LocalTextEntriesUpdate)
                return;
            m_state = State.LocalTextBoxItemsUpdate;

            // Example: TextEntries changes from [a, b] to [a, b, c]; both items are removed and
            // three new ones are created, so any selection or edit state is lost.
            var tbItemsToRemove = new List<TextBoxItem>(TextBoxItems);
            tbItemsToRemove.ForEach(RemoveTextBoxItem);

            TextEntries?.ForEach(textEntry => AddTextBoxItem(new TextBoxItem(textEntry)));
            m_state = State.Idle;
        }

        private void SyncTextEntriesWithItems()
        {
            if (m_state == State.LocalTextBoxItemsUpdate)
                return;
            m_state = State.LocalTextEntriesUpdate;

            // When TextEntries is null the items are kept but nothing is written out; otherwise
            // Clear and each Add raise CollectionChanged, which the flag set above makes the
            // handler ignore.
            if (TextEntries != null)
            {
                TextEntries?.Clear();
                TextBoxItems.ForEach(item =>
                {
                    TextEntries.Add(item.Text);
                });
            }
           
            m_state = State.Idle;
        }

        private void SubscribeTextEntries()
        {
            if (TextEntries != null)
            {
                // The weak subscription keeps a longer-lived TextEntries collection from holding
                // the control in memory through this handler.
                WeakEventManager<ObservableCollection<string>, NotifyCollectionChangedEventArgs>.AddHandler(TextEntries, "CollectionChanged", OnTextEntriesCollectionChanged);
            }
        }

        private void UnSubscribeTextEntries()
        {
            if (TextEntries != null)
            {
                WeakEventManager<ObservableCollection<string>, NotifyCollectionChangedEventArgs>.RemoveHandler(TextEntries, "CollectionChanged", OnTextEntriesCollectionChanged);
            }
        }

        private void SubscribeItemChanged(TextBoxItem item)
        {
            // Paired with UnsubscribeItemChanged in RemoveTextBoxItem, so removed items stop
            // reporting.
            WeakEventManager<TextBoxItem, EventArgs>.AddHandler(item, "Modified", OnItemModified);
        }

        private void  UnsubscribeItemChanged(TextBoxItem item)
        {
            WeakEventManager<TextBoxItem, EventArgs>.RemoveHandler(item, "Modified", OnItemModified);
        }
        #endregion
        #endregion
    }
}
