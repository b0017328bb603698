using Lantedor.Directory.Proxy.Helpers;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.Synergis.Reporting.AutoVu.LprAnnotationField;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Metadata filter
    /// </summary>
    public class MetadataFilter : TypedFieldFilterBase
    {

        /// <summary>
        /// Entity selector proxy, how to get a more specific type?
        /// </summary>
        public IDatastoreProxy EntitySelectorProxy => Proxy;

        /// <summary>
        /// Dispose of the event and proxy.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Field item handlers are detached only on explicit disposal, and the base class is
            // disposed first.
            if (disposing)
            {
                if (m_lstFilterView != null)
                {
                    foreach (TypedFieldItem fieldItem in m_lstFilterView)
                    {
                        fieldItem.ValueChanged -= OnFieldItemChanged;
                        fieldItem.IsValidChanged -= OnFieldItemIsValidChanged;
                    }
                    m_lstFilterView.Clear();
                }
            }
        }

        /// <summary>
        /// Handles value changed event of the filter view items.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="source">The <see cref="TypedFieldEventArgs"/> instance containing the event data.</param>
        private void OnFieldItemChanged(object sender, TypedFieldEventArgs source)
        {
            RefreshValue();
        }

        /// <summary>
        /// Handles IsValid changed event of the filter view items.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="source">The <see cref="TypedFieldEventArgs"/> instance containing the event data.</param>
        private void OnFieldItemIsValidChanged(object sender, TypedFieldEventArgs source)
        {
            UpdateValidState();
        }

        /// <summary>
        /// Handles the Click event of the MenuItemAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnMenuItemAddFieldClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (e.Source is TypedFieldMenuItem typedFieldMenuItem)
            {
                AddFieldItem(typedFieldMenuItem.TypedField);
            }
        }

        /// <summary>
        /// Defines if this filter is valid for the current system. Useful for a management application to determine if the filter can be
        /// enabled or not.
        /// </summary>
        /// <returns>
        /// True if the filter is compatible with the system, false otherwise.
        /// </returns>
        public override bool IsFilterValidforSystem()
        {
            EnsureResourcesInitialized();
            return m_filter.CanAddFilter;
        }

        /// <summary>
        /// Removes the passed typed field item from the view and
        /// </summary>
        /// <param name="typedFieldItem">The filter item to remove.</param>
        public override void RemoveTypedFieldItem(TypedFieldItem typedFieldItem)
        {
            if (typedFieldItem != null)
            {
                typedFieldItem.ValueChanged -= OnFieldItemChanged;
                typedFieldItem.IsValidChanged -= OnFieldItemIsValidChanged;

                // Removal relies on MetadataItem equality with a freshly built item, so the name,
                // string value and GUID must match what was stored, or nothing is removed.
                m_criteria.Values.Remove(new MetadataItem(typedFieldItem.Name, GetStringValue(typedFieldItem), typedFieldItem.GuidValue));

                m_lstFilterView.Remove(typedFieldItem);
                OnValueChanged();
            }

            // When the last criterion goes away, Value is cleared so the filter reports no
            // constraint instead of an empty criteria object.
            if (m_criteria.Values.Count <= 0)
                Value = null;

            UpdateValidState();
        }

        /// <summary>
        /// Resets the status of the filter
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            foreach (TypedFieldItem fieldItem in m_lstFilterView)
            {
                fieldItem.ValueChanged -= OnFieldItemChanged;
                fieldItem.IsValidChanged -= OnFieldItemIsValidChanged;
            }
            m_lstFilterView.Clear();
            // A new criteria object replaces the old one rather than being cleared, so a
            // previously published Value is not emptied under its holder.
            m_criteria = new MetadataCriteria();
            Value = null;
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="objParams">An array of parameters.</param>
        public override void SetParameters(params object[] objParams)
        {
            if (objParams == null)
            {
                return;
            }

            // Each call replaces the accepted metadata types, and arguments that are not
            // MetadataType are ignored, so a call with no valid types leaves the list empty.
            m_type.Clear();

            if (objParams.Length >= 1)
            {
                foreach (object param in objParams)
                {
                    if (param is MetadataType type)
                    {
                        m_type.Add(type);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the state of the filter based on its current value
        /// </summary>
        protected override void InitializeValue()
        {
            ToolTipContent = $"-{TLanguage.GetString(Tag.MakeDaseCaseFilterMetadataToolTipLine1)}\n-{TLanguage.GetString(Tag.MakeDaseCaseFilterMetadataToolTipLine2)}";
            base.InitializeValue();

            // The field menu and the accepted types must be ready before saved items are rebuilt,
            // since GetKnownValuesForField reads the same configuration.
            EnsureResourcesInitialized();

            if (Value is MetadataCriteria metadataCriteria)
            {
                if (metadataCriteria.Values != null)
                {
                    foreach (MetadataItem item in metadataCriteria.Values)
                    {
                        var possibleValues = new List<string>();
                        if (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled)
                        {
                            // Known values are looked up only behind the feature flag, and the
                            // lookup may return null when the field is no longer configured.
                            possibleValues = GetKnownValuesForField(item.Key);
                        }

                        // A saved item whose typed field cannot be created is skipped, so it drops
                        // out of the restored criteria.
                        TypedFieldItem typedField = GetTypedFieldItem(item.Key, item.CustomFieldGuid, item.Value, possibleValues);
                        if (typedField != null)
                        {
                            AddFieldItem(typedField);
                        }
                    }
                }

                // AddFieldItem sets Value to m_criteria, so an empty result here is turned back
                // into null.
                Value = m_criteria.Values.Count > 0 ? m_criteria : null;
            }
        }

        /// <summary>
        /// Updates the current value based on the state of the filter
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();

            // The criteria are rebuilt from scratch on every edit, and items with an empty string
            // value are left out, so blank fields put no constraint on the query.
            m_criteria.Values.Clear();
            foreach (TypedFieldItem fieldItem in m_lstFilterView)
            {
                string value = GetStringValue(fieldItem);

                if (!string.IsNullOrEmpty(value))
                    m_criteria.Values.Add(new MetadataItem(fieldItem.Name, value, fieldItem.GuidValue));
            }

            Value = m_criteria.Values.Count > 0 ? m_criteria : null;
            OnValueChanged();
        }

        /// <summary>
        /// Determines whether a given type is a searchable type
        /// </summary>
        /// <param name="type"> the type we are searching in </param>
        /// <param name="extraValueType"> the subtype since custom field "text" type is split into 3 again, UTF8 type is different </param>
        /// <returns> True if we can search in this type, False if not </returns>
        protected override bool IsSearchableType(CustomFieldType type, int extraValueType = 0)
        {
            // Date-time range fields are never offered as metadata search fields, whatever the
            // base class allows.
            if (type == CustomFieldType.DateTimeRange)
            {
                return false;
            }

            // extraValueType is not forwarded, so the base class is always called with its default
            // subtype.
            return base.IsSearchableType(type);
        }

        /// <summary>
        /// Add the filter item to the view.
        /// </summary>
        /// <param name="fieldItem">The field item.</param>
        private void AddFieldItem(TypedFieldItem fieldItem)
        {
            // Duplicates are detected by the pair of GUID and name, so two configured entries with
            // the same name but different GUIDs can both be added.
            if (fieldItem != null && !FilterView.Where(filterView => filterView.GuidValue == fieldItem.GuidValue && filterView.Name == fieldItem.Name).Any())
            {
                m_lstFilterView.Add(fieldItem);

                // The item is recorded right away, even with an empty value, so that
                // RemoveTypedFieldItem can later find it by equality.
                m_criteria.Values.Add(new MetadataItem(fieldItem.Name, GetStringValue(fieldItem), fieldItem.GuidValue));

                fieldItem.ValueChanged += OnFieldItemChanged;
                fieldItem.IsValidChanged += OnFieldItemIsValidChanged;
                OnValueChanged();
            }

            // Adding a field publishes the criteria even when no item has a value yet.
            if (Value == null)
                Value = m_criteria;

            UpdateValidState();
        }

        /// <summary>
        /// Build the current context menu so the user can add new field items to the view.
        /// </summary>
        /// <param name="fieldItems">The field items.</param>
        private void BuildAddFieldContextMenu(IEnumerable<TypedFieldItem> fieldItems)
        {
            // Add fields menu
            ContextMenu contextMenu = m_filter.GetContextMenu();
            if (contextMenu != null)
            {
                foreach (TypedFieldItem fieldItem in fieldItems)
                {
                    if (IsSearchableType(fieldItem.Type))
                    {
                        var menuItem = new TypedFieldMenuItem(fieldItem);
                        menuItem.Click += OnMenuItemAddFieldClick;
                        contextMenu.Items.Add(menuItem);
                    }
                }
            }

            // If the menu is missing or no searchable fields are left after filtering, the filter
            // is marked as impossible to add, and IsFilterValidforSystem reports false.
            if (contextMenu == null || contextMenu.Items == null || contextMenu.Items.Count == 0)
            {
                m_filter.CanAddFilter = false;
            }
        }

        /// <summary>
        /// Make sure that the resources are ready before filling the filter menu with its options.
        /// </summary>
        private void EnsureResourcesInitialized()
        {
            // The menu is built at most once, and only after a proxy exists. A call made before
            // the proxy is set does nothing and is tried again later.
            if (Proxy != null && !m_isResourcesInitialized)
            {
                var listFields = new List<TypedFieldItem>();

                // First, add default system fields
                IBOSystemConfiguration systemConfig = Proxy.EntityManager.SystemConfiguration;
                if (systemConfig != null)
                {
                    SystemConfigurationXml settings = LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfig);
                    if (settings != null && settings.ReportSettings != null &&
                        settings.ReportSettings.MetadataValues != null)
                    {
                        foreach (Metadata metadata in settings.ReportSettings.MetadataValues)
                        {
                            // Only metadata whose type was passed to SetParameters is listed, so
                            // an empty m_type leaves the menu empty and disables the filter.
                            if (m_type.Contains(metadata.Type))
                            {
                                if (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled)
                                {
                                    bool hasBeenPromotedAsSearchFilter = HasAlreadyBeenPromotedAsASearchFilter(metadata.FieldName);
                                    if (hasBeenPromotedAsSearchFilter)
                                    {
                                        // Since the annotation has been promoted as a search filter, we don't want to also show it in the
                                        // metadata filter, so as not to mix search caterias, which would be quite confusing
                                        continue;
                                    }
                                }

                                TypedFieldItem typedField = GetTypedFieldItem(metadata.FieldName, metadata.CustomFieldGuid, null, metadata.KnownValues);
                                if (typedField != null)
                                {
                                    listFields.Add(typedField);
                                }
                            }
                        }

                        // Menu entries are sorted by field name, not by their order in the
                        // configuration.
                        BuildAddFieldContextMenu(listFields.OrderBy(item => item.Name));
                    }
                }

                // The flag is set even when the system configuration or the settings are missing,
                // so the menu is not rebuilt if they become available later.
                m_isResourcesInitialized = true;
            }
        }

        /// <summary>
        /// Gets the known values for a specific field
        /// </summary>
        private List<string> GetKnownValuesForField(string fieldName)
        {
            if (Proxy != null)
            {
                var systemConfig = Proxy.EntityManager.SystemConfiguration;
                if (systemConfig != null)
                {
                    var settings = LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfig);
                    if (settings != null && settings.ReportSettings != null &&
                        settings.ReportSettings.MetadataValues != null)
                    {
                        var possibleValueMetadataPair =
                            settings.ReportSettings.MetadataValues
                                .Where(metadata => m_type.Contains(metadata.Type) && metadata.FieldName.Equals(fieldName))
                                .Select(metadata => metadata.KnownValues).FirstOrDefault();
                        if (possibleValueMetadataPair == null)
                        {
                            // Null here means the field is not configured for these types. Callers
                            // pass the null on as the knownValues argument.
                            return null;
                        }

                        return possibleValueMetadataPair.ToList();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks wether a field has already been promoted as a search filter in the LPR annotation
        /// search bar
        /// </summary>
        private bool HasAlreadyBeenPromotedAsASearchFilter(string annotationName)
        {
            return AnnotationFieldPromotedAsSearchFilter.IsAlreadyASearchFilter(annotationName);
        }

        /// <summary>
        /// Gets the value of the field item as the corresponding string. It is a restriction because typedField item type are not exclusive
        /// </summary>
        /// <param name="fieldItem">The field item.</param>
        /// <returns>
        /// Returns string that represents the value.
        /// </returns>
        private string GetStringValue(TypedFieldItem fieldItem)
        {
            string strValue = string.Empty;

            if (fieldItem is TypedFieldItemRangeDateTime dateTimeFieldItem)
            {
                if (dateTimeFieldItem.DateTimeRangeType == DateTimeRangeType.Absolute)
                {
                    TypedFieldItemRangeDateTime.AbsoluteDateSearch absoluteDate = dateTimeFieldItem.AbsoluteDate;
                    // For absolute ranges only the dates are kept, as a comma-joined pair in the
                    // current culture's long date format, so times of day are dropped.
                    strValue = absoluteDate.TimeFrom.ToLongDateString() + ',' + absoluteDate.TimeTo.ToLongDateString();
                }
                else if (dateTimeFieldItem.DateTimeRangeType == DateTimeRangeType.RelativeInPast)
                {
                    TypedFieldItemRangeDateTime.RelativeDateSearch relativeDate = dateTimeFieldItem.RelativeDate;
                    // For relative ranges the value is the quantity and the unit, for example
                    // "3,Days".
                    strValue = relativeDate.Quanta + "," + relativeDate.TimeUnit;
                }
                else
                {
                    TypedFieldItemRangeDateTime.RelativeDateSearch relativeDate = dateTimeFieldItem.RelativeDateInFuture;
                    strValue = relativeDate.Quanta + "," + relativeDate.TimeUnit;
                }
            }
            else if (fieldItem.Value != null)
            {
                strValue = fieldItem.Value.ToString();
            }

            return strValue;
        }

        /// <summary>
        /// Retrieves TypedFieldItem based on custom field info we have stored in our configurations. If there is corresponding custom field to our configuration, we return it, if not, we return text type (since we can store anything as text), but we have to return same keys (fieldnames).
        /// </summary>
        /// <param name="fieldName">Field name to search for custom field (guid is more precise, copy from name in case of 'old configs')</param>
        /// <param name="customFieldGuid">GUID of the custom field associated with this configuration.</param>
        /// <param name="assignedValue">value currently assigned.</param>
        /// <param name="knownValues">an enumeration of possible values to offer for auto completion</param>
        /// <returns>typed field item.</returns>
        private TypedFieldItem GetTypedFieldItem(string fieldName, Guid customFieldGuid, object assignedValue = null, List<string> knownValues = null)
        {
            TypedFieldItem retVal = null;

            // A GUID links the entry to a custom field. Entries without one fall back to free
            // text.
            if (customFieldGuid != Guid.Empty)
            {
                // When the GUID no longer resolves to a custom field, the result stays null and
                // the caller skips the field.
                var customField = CustomFieldHelper.GetCustomField(Proxy, customFieldGuid);
                if (customField != null)
                {
                    if (customField.ValueType == CustomFieldType.Text)
                    {
                        // The assigned value is cast to string, so a saved value of another type
                        // would throw here.
                        retVal = TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(Workspace, customField, fieldName, knownValues, (string)assignedValue, true, true);
                    }
                    else
                    {
                        // A field with no saved value falls back to the custom field's default
                        // value.
                        retVal = TypedFieldItemHelper.CreateTypedFieldSearchItem(Workspace, customField, fieldName, assignedValue ?? customField.DefaultValue);
                    }
                }
            }
            else if (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled)
            {
                retVal = TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(
                    Workspace, fieldName, knownValues, (string)assignedValue, true, true);
            }
            else
            {
                // Without the feature flag, fields that are not custom fields become plain text
                // items with no suggestions.
                retVal = TypedFieldItemHelper.CreateTypedFieldSearchItem(Workspace, CustomFieldType.Text, fieldName, assignedValue);
            }

            return retVal;
        }

        /// <summary>
        /// Updates the summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            if (Value != null)
            {
                var criteria = Value as MetadataCriteria;
                if (criteria != null)
                {
                    if (criteria.Values.Count == 0)
                    {
                        Summary = null;
                    }
                    else if (criteria.Values.Count > 1)
                    {
                        // When several items are set, the summary shows only their count, using
                        // the plural resource format.
                        Summary = string.Format(TLanguage.GetString(Tag.CountPlural), criteria.Values.Count);
                    }
                    else
                    {
                        Summary = criteria.Values.ElementAt(0).Value;
                    }
                }
            }
            else
            {
                Summary = null;
            }

            // ShortSummary is updated only when the summary is empty, and otherwise keeps its
            // previous value.
            if (string.IsNullOrEmpty(Summary))
                ShortSummary = TLanguage.GetString(Tag.Any);
        }

        /// <summary>
        /// List of metadata types this filter can contain
        /// </summary>
        protected readonly IList<MetadataType> m_type = new List<MetadataType>();

        /// <summary>
        /// The criteria of this filter
        /// </summary>
        private MetadataCriteria m_criteria = new MetadataCriteria();

        /// <summary>
        /// Whether the menu of available fields has been built
        /// </summary>
        private bool m_isResourcesInitialized;

        /// <summary>
        /// Menu item that holds a typed field which can be added to the filter.
        /// </summary>
        public sealed class TypedFieldMenuItem : MenuItem
        {
            /// <summary>
            /// Gets the typed field represented by this menu item.
            /// </summary>
            public TypedFieldItem TypedField { get; private set; }

            static TypedFieldMenuItem()
            {
                try
                {
                    // The base style is looked up once per application domain. If it is missing,
                    // the menu items keep the default menu style.
                    if (System.Windows.Application.Current.Resources["PianoGlassMenuItem"] is System.Windows.Style baseStyle)
                    {
                        var style = new System.Windows.Style(typeof(TypedFieldMenuItem), baseStyle);
                        // Resources.Add throws if the key already exists, and the catch below
                        // swallows that along with a missing Application.
                        System.Windows.Application.Current.Resources.Add(typeof(TypedFieldMenuItem), style);
                    }
                }
                catch
                {
                    // The default menu item style is kept when the application style is not available.
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="TypedFieldMenuItem"/> class.
            /// </summary>
            /// <param name="typedField">The typed field to display.</param>
            public TypedFieldMenuItem(TypedFieldItem typedField)
            {
                if (typedField == null)
                {
                    // The field is required because Header and the click handler both read it.
                    throw new ArgumentNullException(nameof(typedField));
                }

                TypedField = typedField;
                Header = typedField.Name;
            }
        }
    }
}
