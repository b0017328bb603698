/*
 * Hosts an editable list of name/value settings that can be loaded from and saved to XML or a
 * dictionary. Each SettingItem is a DependencyObject whose change callbacks check its own name and
 * value and raise Modified or EditModeChanged. The dialog wires those events when items enter the
 * ObservableCollection and unhooks them on removal. Validate then checks the whole list for bad
 * names, case-insensitive duplicates and names the validator refuses, and sets IsValid. Items in
 * edit mode are skipped until editing ends, when Validate(true) also drops rows that are empty in
 * both name and value.
 */
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Resources.Provider;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Serialization;
using Lantedor.Workspace;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
	/// <summary>
	/// Interaction logic for AdvancedSettingsDlg.xaml
	/// </summary>
	public partial class AdvancedSettingsDlg : WorkspaceWindow
    {
        #region SettingItem

        /// <summary>
        /// Only Name and Value are serialized; the flags and Error are view state recomputed by the
        /// change callbacks and by the dialog's Validate.
        /// </summary>
        [Serializable]
        [XmlType("Setting")]
        public sealed class SettingItem : DependencyObject
        {
            public event EventHandler EditModeChanged;
            public event EventHandler Modified;

            [XmlIgnore]
            public string Error
            {
                get { return (string)GetValue(ErrorProperty); }
                set { SetValue(ErrorProperty, value); }
            }

            /// <summary>
            /// Leaving edit mode is what triggers the dialog's full revalidation, while entering it
            /// clears Error.
            /// </summary>
            [XmlIgnore]
            public bool IsInEditMode
            {
                get { return (bool)GetValue(IsInEditModeProperty); }
                set { SetValue(IsInEditModeProperty, value); }
            }

            [XmlIgnore]
            public bool IsInvalidName
            {
                get { return (bool)GetValue(IsInvalidNameProperty); }
                set { SetValue(IsInvalidNameProperty, value); }
            }

            [XmlIgnore]
            public bool IsInvalidValue
            {
                get { return (bool)GetValue(IsInvalidValueProperty); }
                set { SetValue(IsInvalidValueProperty, value); }
            }

            [XmlElement("Name")]
            public string Name
            {
                get { return (string)GetValue(NameProperty); }
                set { SetValue(NameProperty, value); }
            }

            [XmlIgnore]
            public bool SupportsEmptyValue
            {
                get { return (bool)GetValue(SupportsEmptyValueProperty); }
                set { SetValue(SupportsEmptyValueProperty, value); }
            }

            [XmlElement("Value")]
            public string Value
            {
                get { return (string)GetValue(ValueProperty); }
                set { SetValue(ValueProperty, value); }
            }

            /// <summary>
            /// IsInvalidName defaults to true and the Name callback runs only when Name changes, so
            /// a new item counts as invalid until it gets a nonempty name.
            /// </summary>
            public SettingItem()
            { }

            /// <summary>
            /// Passing an empty name leaves Name at its default, so no callback runs and
            /// IsInvalidName stays true; likewise an empty value leaves IsInvalidValue at false
            /// whatever SupportsEmptyValue is.
            /// </summary>
            public SettingItem(string name, string value)
            {
                Name = name;
                Value = value;
            }

            private void OnConfigurationChanged()
            {
                Modified?.Invoke(this, EventArgs.Empty);
            }

            private void OnEditModeChanged()
            {
                // Clearing Error on entry hides any stale message while the row is edited, since
                // Validate ignores edit-mode rows and won't refresh it.
                if (IsInEditMode)
                {
                    ClearValue(ErrorProperty);
                }

                EditModeChanged?.Invoke(this, EventArgs.Empty);
            }

            private void OnSupportsEmptyValueChanged()
            {
                ValidateValue();
            }

            private void OnNameChanged()
            {
                // Null or empty names and names that are not valid XML names are marked invalid;
                // for example "1abc" and "two words" make VerifyName throw, while "Timeout"
                // passes.
                if (string.IsNullOrEmpty(Name))
                {
                    IsInvalidName = true;
                }
                else
                {
                    try
                    {
                        XmlConvert.VerifyName(Name);
                        IsInvalidName = false;
                    }
                    catch (Exception)
                    {
                        IsInvalidName = true;
                    }
                }

                // Modified is raised after the flag is updated, so the dialog's handler sees the
                // new IsInvalidName.
                OnConfigurationChanged();
            }

            private void OnValueChanged()
            {
                ValidateValue();
                OnConfigurationChanged();
            }

            /// <summary>
            /// With SupportsEmptyValue false, a null or empty Value sets IsInvalidValue; with it
            /// true, every value is accepted.
            /// </summary>
            private void ValidateValue()
            {
                if (SupportsEmptyValue)
                {
                    IsInvalidValue = false;
                }
                else
                {
                    IsInvalidValue = string.IsNullOrEmpty(Value);
                }
            }

            /// <summary>
            /// These static callbacks forward to the instance handlers; WPF calls them only when
            /// the new value differs from the old one.
            /// </summary>
            private static void OnPropertyIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                var owner = sender as SettingItem;

                owner?.OnEditModeChanged();
            }

            private static void OnPropertySupportsEmptyValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                var owner = sender as SettingItem;

                owner?.OnSupportsEmptyValueChanged();
            }

            private static void OnPropertyNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                var owner = sender as SettingItem;

                owner?.OnNameChanged();
            }

            private static void OnPropertyValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                var owner = sender as SettingItem;

                owner?.OnValueChanged();
            }
            /// <summary>
            ///     Identifies the <see cref="Error" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(
                    "Error",
                    typeof(string),
                    typeof(SettingItem),
                    new PropertyMetadata((PropertyChangedCallback)null));

            /// <summary>
            ///     Identifies the <see cref="IsInEditMode" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
                    "IsInEditMode",
                    typeof(bool),
                    typeof(SettingItem),
                    new PropertyMetadata(false, OnPropertyIsInEditModeChanged));

            /// <summary>
            ///     Identifies the <see cref="IsInvalidName" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty IsInvalidNameProperty = DependencyProperty.Register(
                    "IsInvalidName",
                    typeof(bool),
                    typeof(SettingItem),
                    new PropertyMetadata(true));

            /// <summary>
            ///     Identifies the <see cref="IsInvalidValue" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty IsInvalidValueProperty = DependencyProperty.Register(
                    "IsInvalidValue",
                    typeof(bool),
                    typeof(SettingItem),
                    new PropertyMetadata(false));

            /// <summary>
            ///     Identifies the <see cref="SupportsEmptyValue" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty SupportsEmptyValueProperty = DependencyProperty.Register(
                    "SupportsEmptyValue",
                    typeof(bool),
                    typeof(SettingItem),
                    new PropertyMetadata(false, OnPropertySupportsEmptyValueChanged));

            /// <summary>
            ///     Identifies the <see cref="Name" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
                    "Name",
                    typeof(string),
                    typeof(SettingItem),
                    new PropertyMetadata(string.Empty, OnPropertyNameChanged));

            /// <summary>
            ///     Identifies the <see cref="Value" /> dependency property.
            /// </summary>
            public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
                    "Value",
                    typeof(string),
                    typeof(SettingItem),
                    new PropertyMetadata(string.Empty, OnPropertyValueChanged));
        }

        #endregion

        #region AdvancedSettings

        /// <summary>
        /// Gives the XML root the name AdvancedSettings, with each entry written as a Setting
        /// element holding Name and Value children.
        /// </summary>
        [Serializable]
        [XmlType("AdvancedSettings")]
        public sealed class AdvancedSettings : List<SettingItem>
        {
            public AdvancedSettings()
            { }
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Starts true and is recomputed at the end of each Validate call.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
                "IsValid",
                typeof(bool),
                typeof(AdvancedSettingsDlg),
                new PropertyMetadata(true));

        public ObservableCollection<SettingItem> Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// Set to true by every add and remove through AddItem and RemoveItem and by item edits;
        /// nothing here resets it, so loading a nonempty list already leaves it true.
        /// </summary>
        public bool IsModified
        {
            get;
            private set;
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Copied to each item as it is added to the collection; changing it later does not update
        /// items already in the list.
        /// </summary>
        public bool SupportsEmptyValues { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        /// The parameterless and dictionary constructors both end in the validator constructor,
        /// with an empty or the given map of refused names.
        /// </summary>
        public AdvancedSettingsDlg()
            : this(new Dictionary<string, string>())
        {
        }

        public AdvancedSettingsDlg(Dictionary<string, string> refusedKeysAndErrorMessage)
            : this(new HardcodedAdvancedSettingsValidator(refusedKeysAndErrorMessage))
        {
        }

        public AdvancedSettingsDlg(IAdvancedSettingsValidator validator)
        {
            InitializeComponent();
            // Subscribed before any item is added, so every item, loaded ones included, gets its
            // handlers and its SupportsEmptyValue.
            m_items.CollectionChanged += OnItemsCollectionChanged;
            m_itemsValidator = validator ?? throw new ArgumentNullException(nameof(validator));
            FlowDirection = TLanguage.CultureFlowDirection;
        }


        /// <summary>
        /// Returns null for an empty list; otherwise copies the items into an AdvancedSettings list
        /// so they serialize under that root type.
        /// </summary>
        public string GetXml()
        {
            if (m_items.Count == 0)
            {
                return null;
            }

            var advancedSettings = new AdvancedSettings();

            foreach (var item in m_items)
            {
                advancedSettings.Add(item);
            }

            return SerializationHelper.SerializeToCompactXml(advancedSettings, typeof(AdvancedSettings), true);
        }

        /// <summary>
        /// Two items with exactly the same Name make ToDictionary throw, and Validate only marks
        /// duplicates with an Error rather than removing them.
        /// </summary>
        public Dictionary<string, string> GetDictionary()
        {
            return m_items.ToDictionary(item => item.Name, item => item.Value);
        }

        /// <summary>
        /// Replaces the current list, and a null or empty string yields an empty list;
        /// Validate(true) then drops entries empty in both name and value and sets each remaining
        /// Error.
        /// </summary>
        public void SetXml(string xml)
        {
            m_items.Clear();

            if (!string.IsNullOrEmpty(xml))
            {
                var advancedSettings = SerializationHelper.Deserialize<AdvancedSettings>(xml);

                foreach (var item in advancedSettings)
                {
                    AddItem(item);
                }
            }

            Validate(true);
        }

        public void SetDictionary(Dictionary<string, string> advancedSettings)
        {
            m_items.Clear();

            foreach ((var name, var value) in advancedSettings)
            {
                AddItem(new SettingItem(name, value));
            }

            Validate(true);
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Also makes the new item the selected row in the list view.
        /// </summary>
        private void AddItem(SettingItem item)
        {
            m_items.Add(item);
            m_lvItems.SelectedItem = item;
            OnModified();
        }

        private void RemoveItem(SettingItem item)
        {
            m_items.Remove(item);
            OnModified();
        }

        /// <summary>
        /// For each item not in edit mode, checks in order an invalid name, a name already taken
        /// and then the validator; the first failing check sets Error, and only items passing all
        /// three add their name to the set. Example: items "Foo", "foo" and "Bar", with Bar
        /// refused, give no error for Foo, the duplicate message for foo and the validator's
        /// message for Bar.
        /// </summary>
        private void Validate(bool removeEmptyEntries = false)
        {
            var itemsAreAllValid = true;

            if (removeEmptyEntries)
            {
                /* remove all items that are totally empty */
                foreach (var item in Items.ToArray())
                {
                    // Iterates a copy from ToArray because removing from m_items during its own
                    // enumeration would throw.
                    if (string.IsNullOrEmpty(item.Name) && string.IsNullOrEmpty(item.Value))
                    {
                        m_items.Remove(item);
                    }
                }
            }

            /* unique entries */
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // The set compares with OrdinalIgnoreCase, so the first valid occurrence of a name
            // wins regardless of case.
            foreach (var item in m_items)
            {
                // Edit-mode items keep their cleared Error and reserve no name, so a row being
                // edited can hold a name that collides with another.
                if (!item.IsInEditMode)
                {
                    var errorMsg = string.Empty;
                    if (item.IsInvalidName)
                    {
                        item.Error = TLanguage.GetString(4807);
                    }
                    else if (names.Contains(item.Name))
                    {
                        item.Error = TLanguage.GetString(8874);
                    }
                    else if (m_itemsValidator.IsValidNameAndValue(item.Name, item.Value, out errorMsg) == false)
                    {
                        // A null message from the validator falls back to a generic resource
                        // string.
                        item.Error = errorMsg ?? TLanguage.GetString(808);
                    }
                    else
                    {
                        item.Error = null;
                        names.Add(item.Name);
                    }
                }
            }

            // Covers every item, edit-mode ones too, so a new row whose name is still empty keeps
            // IsValid false through IsInvalidName.
            itemsAreAllValid = Items.All(x => !x.IsInvalidName && !x.IsInvalidValue && string.IsNullOrEmpty(x.Error));
            IsValid = itemsAreAllValid;
        }
        #endregion

        #region Event Handlers

        private void OnModified()
        {
            IsModified = true;
        }

        /// <summary>
        /// Only Add and Remove are handled; for other actions no handlers are attached or detached.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (SettingItem item in e.NewItems)
                    {
                        // Setting this may run ValidateValue through the item's callback, before
                        // the dialog's own Validate sees the item.
                        item.SupportsEmptyValue = SupportsEmptyValues;
                        item.EditModeChanged += OnItemEditModeChanged;
                        item.Modified += OnItemModified;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (SettingItem item in e.OldItems)
                    {
                        item.EditModeChanged -= OnItemEditModeChanged;
                        item.Modified -= OnItemModified;
                    }
                }
            }
        }

        /// <summary>
        /// Finishing an edit revalidates and removes fully empty rows; starting one selects the row
        /// being edited.
        /// </summary>
        private void OnItemEditModeChanged(object sender, EventArgs e)
        {

            var item = sender as SettingItem;

            if (item != null && item.IsInEditMode == false)
            {
                Validate(true);
            }

            if (item != null && item.IsInEditMode)
            {
                m_lvItems.SelectedItem = item;
            }
        }

        private void OnItemModified(object sender, EventArgs e)
        {
            var item = sender as SettingItem;
            if (item != null)
            {
                // no name and no value outside edit mode, we remove the item from the list
                if (string.IsNullOrEmpty(item.Name) && string.IsNullOrEmpty(item.Value) && !item.IsInEditMode)
                {
                    // Removing raises the collection's Remove action, which unhooks this handler
                    // from the item; Validate below still runs on the remaining rows.
                    RemoveItem(item);
                }

                // Rows in edit mode or holding a value are kept here; those left empty are removed
                // by Validate(true), when editing ends or on load.
                OnModified();
                Validate();
            }
        }

        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The new row starts in edit mode with an empty name, so Validate leaves its Error
            // alone, but IsValid turns false until a valid name is entered.
            var item = new SettingItem { IsInEditMode = true };
            AddItem(item);
            Validate();
            e.Handled = true;
        }

        private void OnCommandDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_lvItems.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection is copied first because each removal from m_items also changes
            // SelectedItems while it would be enumerated.
            var list = new List<SettingItem>(m_lvItems.SelectedItems.Cast<SettingItem>());
            foreach (var item in list)
            {
                RemoveItem(item);
            }

            Validate();
            e.Handled = true;
        }

        private void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            var selection = new ObservableCollection<SettingItem>();

            foreach (var item in Items)
            {
                // Items in edit mode have a null Error after ClearValue, so they stay even with an
                // invalid name; items holding any error message are collected first and removed
                // before the dialog closes with DialogResult true.
                if (item.Error != null)
                {
                    selection.Add(item);
                }
            }

            foreach (var item in selection)
            {
                RemoveItem(item);
            }

            DialogResult = true;
            Close();
        }
        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the collection handler before Clear, so clearing does not run it.
                m_items.CollectionChanged -= OnItemsCollectionChanged;
                m_items.Clear();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Non-Public Fields

        private readonly ObservableCollection<SettingItem> m_items = new ObservableCollection<SettingItem>();
        /// <summary>
        /// Set once in the constructor and consulted in Validate for names the caller refuses.
        /// </summary>
        private IAdvancedSettingsValidator m_itemsValidator;

        #endregion

        #region Class - HardcodedAdvancedSettingsValidator
        /// <summary>
        /// Refuses a name when it is a key of the given map and returns that key's entry as the
        /// error message; the value is not examined.
        /// </summary>
        private class HardcodedAdvancedSettingsValidator : IAdvancedSettingsValidator
        {
            private readonly Dictionary<string, string> m_deniedValues;

            public HardcodedAdvancedSettingsValidator(Dictionary<string, string> refusedKeysAndErrorMessage)
            {
                // A null map becomes an empty one, so nothing is refused.
                m_deniedValues = refusedKeysAndErrorMessage?.Clone() ?? new Dictionary<string, string>();
            }

            public bool IsValidNameAndValue(string itemName, string itemValue, out string errorMessage)
            {
                // A null name skips the lookup, since Dictionary lookups throw on null keys, and
                // counts as valid here.
                if (itemName != null && m_deniedValues.TryGetValue(itemName, out errorMessage))
                {
                    return false;
                }
                errorMessage = null;
                return true;
            }
        }
        #endregion

        #region IAdvancedSettingsValidator
        /// <summary>
        /// Implementations return false to reject a pair and may set errorMessage; Validate
        /// substitutes a generic message when it is null.
        /// </summary>
        public interface IAdvancedSettingsValidator
        {
            bool IsValidNameAndValue(string itemName, string itemValue, out string errorMessage);
        }
        #endregion
    }
}
