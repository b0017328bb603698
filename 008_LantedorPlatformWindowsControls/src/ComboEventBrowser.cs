namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Common.Interfaces.WFShellProxy;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Combo box control, used to view event lists in the system
    /// </summary>
    public class ComboEventBrowser : ContentControl
    {
        #region Events

        /// <summary>
        /// Notifies the client when the event type selection changed.
        /// </summary>
        public event EventHandler EventTypeDataChanged;

        #endregion Events

        #region Subcontrols

        /// <summary>
        /// The EventBrowser control
        /// </summary>
        protected EventBrowser m_browser = new EventBrowser();

        /// <summary>
        /// The combobox control for the drop down section
        /// </summary>
        private readonly ContainerComboBox m_combo = new ContainerComboBox();

        #endregion Subcontrols

        #region DependencyProperties

        /// <summary>
        /// Gets or sets the message to display when no item is selected.
        /// </summary>
        public string EmptySelectionMessage
        {
            get { return (string)GetValue(EmptySelectionMessageProperty); }
            set { SetValue(EmptySelectionMessageProperty, value); }
        }

        /// <summary>
        /// Empty selection message property definition.
        /// </summary>
        public static readonly DependencyProperty EmptySelectionMessageProperty = DependencyProperty.Register(
            "EmptySelectionMessage",
            typeof(string),
            typeof(ComboEventBrowser),
            new PropertyMetadata(TLanguage.GetString(Tkey.Entity_None), OnPropertyEmptySelectionMessageChanged));

        #endregion DependencyProperties

        /// <summary>
        /// Loaded once for all instances; the combo template in the constructor is looked up here.
        /// </summary>
        private static readonly ResourceDictionary ResourcesProvider = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\EventBrowser/Resources.xaml", UriKind.Relative)) as ResourceDictionary;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ComboEventBrowser()
        {
            // Create browser
            m_browser.MaxHeight = 300;
            // Stretch together with the width binding in ApplyBindings makes the browser fill the
            // drop-down at the control's width.
            m_browser.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Search focus is taken only when the drop-down opens, in OnComboBoxDropDownOpened,
            // not at construction.
            m_browser.IsSearchFocused = false;
            // Handlers are attached before the browser is added to the combo, so no event from it
            // is missed.
            SubscribeEntityBrowser();
            m_combo.Items.Add(m_browser);

            // Setup Content
            Content = m_combo;
            m_combo.Foreground = Brushes.White;

            // Setup ComboBox
            m_combo.StaysOpenOnEdit = true;
            // Both the application resource and the template key must exist; a missing key leaves
            // the combo without the expected look.
            m_combo.Style = (Style)Application.Current.Resources["PianoGlassComboBox"];
            m_combo.Template = ResourcesProvider["ComboEventBrowserControlTemplate"] as ControlTemplate;
            SubscribeComboBox();

            // Apply bindings
            ApplyBindings();
        }

        #endregion Constructor

        #region Events Handler

        /// <summary>
        /// Clicks inside the browser would otherwise reach the ComboBox and close the drop-down
        /// before a selection is made.
        /// </summary>
        private static void OnBrowserMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Avoid closing the drop down by setting handled to true.
            e.Handled = true;
        }

        private static void OnBrowserMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Avoid closing the drop down by setting handled to true.
            e.Handled = true;
        }

        private static void OnPropertyEmptySelectionMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ComboEventBrowser)?.OnEmptySelectionMessageChanged();
        }

        /// <summary>
        /// Handler for the DropDownOpened event from the ComboBox.
        /// </summary>
        protected virtual void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            m_browser.SearchFocus();
        }
        private void OnBrowserEventTypeDataChanged(object sender, EventArgs e)
        {
            UpdateSelection();

            // The browser is passed on as sender, so subscribers see the inner browser rather than
            // this control.
            this.EventTypeDataChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Handler for the SelectionChanged event from the EventBrowser.
        /// </summary>
        private void OnBrowserSelectionChanged(object sender, EventArgs e)
        {
            // This is to avoid the textbox cycling (because this function was called before the OnSelectionChanged)
            m_combo.IsEnabled = false;

            // The combo is disabled while the displayed text is rewritten and enabled again
            // afterwards, so no edit cycle starts in between.
            UpdateSelection();

            // Close the drop down unless the browser is applying a filter
            if (!m_browser.IsApplyingFilter)
            {
                // While a filter is applied, selection changes come from the list being
                // refiltered, so the drop-down stays open for more typing.
                m_combo.IsDropDownOpen = false;
            }

            m_combo.IsEnabled = true;
        }
        private void OnEmptySelectionMessageChanged()
        {
            UpdateSelection();
        }

        #endregion Events Handler

        #region Other Help Methods

        /// <summary>
        /// One-way bindings between the properties of the combobox and the browser.
        /// </summary>
        private void ApplyBindings()
        {
            var widthBinding = new Binding()
            {
                Source = this,
                Path = new PropertyPath(ActualWidthProperty),
                Mode = BindingMode.OneWay,
            };
            // The browser takes this control's actual width, so the drop-down always matches the
            // combo's width.
            m_browser.SetBinding(WidthProperty, widthBinding);

            var maxHeightBinding = new Binding()
            {
                Source = m_browser,
                Path = new PropertyPath(ActualHeightProperty),
                Mode = BindingMode.OneWay,
            };
            // The drop-down height follows the browser's actual height, which is capped at 300 in
            // the constructor.
            m_combo.SetBinding(ComboBox.MaxDropDownHeightProperty, maxHeightBinding);
        }

        /// <summary>
        /// Common initializations for the workspace and proxy.
        /// </summary>
        private void InitializeInternal(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            // Called after Proxy is set, because UpdateSelection does nothing while Proxy is null.
            UpdateSelection();
        }

        private void SubscribeComboBox()
        {
            if (m_combo != null)
            {
                m_combo.DropDownOpened += OnComboBoxDropDownOpened;
            }
        }

        private void SubscribeEntityBrowser()
        {
            if (m_browser != null)
            {
                m_browser.EventTypeDataChanged += OnBrowserEventTypeDataChanged;
                m_browser.MouseLeftButtonDown += OnBrowserMouseLeftButtonDown;
                m_browser.MouseLeftButtonUp += OnBrowserMouseLeftButtonUp;
                m_browser.SelectionChanged += OnBrowserSelectionChanged;
            }
        }

        private void UnsubscribeComboBox()
        {
            if (m_combo != null)
            {
                m_combo.DropDownOpened -= OnComboBoxDropDownOpened;
            }
        }

        private void UnsubscribeEntityBrowser()
        {
            if (m_browser != null)
            {
                m_browser.EventTypeDataChanged -= OnBrowserEventTypeDataChanged;
                m_browser.MouseLeftButtonDown -= OnBrowserMouseLeftButtonDown;
                m_browser.MouseLeftButtonUp -= OnBrowserMouseLeftButtonUp;
                m_browser.SelectionChanged -= OnBrowserSelectionChanged;
            }
        }

        /// <summary>
        /// Update the combobox content to match the browser's selected item
        /// </summary>
        private void UpdateSelection()
        {
            // Before Initialize, or after Dispose sets the browser to null, the displayed text is
            // left as it is.
            if (m_browser == null || Proxy == null)
            {
                return;
            }

            if (m_browser.SelectedEvent != null)
            {
                var event_type_item = m_browser.SelectedEvent;
                m_combo.DisplayedText = event_type_item.Name;
                m_combo.DisplayedImage = ImageProvider.GetImageSourceWPF(event_type_item.Image);
            }
            else
            {
                // With empty selection allowed the placeholder message is shown; otherwise the
                // text is cleared.
                m_combo.DisplayedText = (IsEmptySelectionAllowed) ? EmptySelectionMessage : null;
                m_combo.DisplayedImage = null;
            }

            // The tooltip repeats the text so long event names stay readable when the combo is
            // narrow.
            m_combo.ToolTip = m_combo.DisplayedText;
        }

        #endregion Other Help Methods

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// After disposal m_browser is null; the wrapper properties and Refresh then dereference
        /// it, so the control must not be used again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeComboBox();
                if (m_browser != null)
                {
                    UnsubscribeEntityBrowser();
                    // Handlers are removed before the browser is disposed so no callback reaches
                    // this control during teardown.
                    m_browser.Dispose();
                    m_browser = null;
                }
            }
        }

        /// <summary>
        /// Initialize the component
        /// </summary>
        public void Initialize(IWorkspace workspace, IList<EventTypeData> events, IEventBrowserDataProvider dataProvider)
        {
            InitializeInternal(workspace);
            // The wrapper is initialized first so the browser's first selection events find Proxy
            // already set.
            m_browser.Initialize(workspace, events, dataProvider);
        }

        /// <summary>
        /// Initialize the component
        /// </summary>
        public void Initialize(IWorkspace workspace, EntityType entityType, IEventBrowserDataProvider dataProvider)
        {
            InitializeInternal(workspace);
            m_browser.Initialize(workspace, entityType, dataProvider);
        }

        /// <summary>
        /// Initialize the component for all entities
        /// </summary>
        public void Initialize(IWorkspace workspace, IEventBrowserDataProvider dataProvider)
        {
            // EntityType.None is passed for the case that covers all entities.
            Initialize(workspace, EntityType.None, dataProvider);
        }

        /// <summary>
        /// Refresh the browser
        /// </summary>
        public void Refresh()
        {
            m_browser.Refresh();
        }

        #endregion Public Methods

        #region Properties

        public IEventBrowserDataProvider DataProvider
        {
            get
            {
                return m_browser.DataProvider;
            }
            set
            {
                m_browser.DataProvider = value;
            }
        }

        /// <summary>
        /// Returns the event type configuration associated to the filter
        /// </summary>
        public EventTypeData EventTypeData
        {
            get
            {
                return m_browser.EventTypeData;
            }
            set
            {
                m_browser.EventTypeData = value;
            }
        }

        /// <summary>
        /// True to allow unselecting an entity
        /// </summary>
        public bool IsEmptySelectionAllowed
        {
            get
            {
                return m_browser.IsEmptySelectionAllowed;
            }
            set
            {
                m_browser.IsEmptySelectionAllowed = value;
            }
        }

        /// <summary>
        /// True if the selected item on the browser is a valid item
        /// </summary>
        public bool IsSelectionValid
        {
            get
            {
                return m_browser.IsSelectionValid;
            }
        }

        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Type of entity to browse
        /// </summary>
        public EntityType SelectedEntityType
        {
            get
            {
                return m_browser.SelectedEntityType;
            }
            set
            {
                m_browser.SelectedEntityType = value;
            }
        }

        protected IWorkspace Workspace { get; private set; }

        #endregion Properties
    }
}
