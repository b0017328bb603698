/*
 * Shows a piece of text on a map as a display text block and an editable text box, optionally
 * linked to an entity whose state drives the background color. Properties are copied from a MOText
 * when constructed or invalidated, and copied back into one in FillMapObject, so these two code
 * paths must stay symmetric. OnApplyTemplate finds the two template parts and wires the editing
 * handlers, which enter edit mode only in designer mode. The linked entity id feeds
 * UpdateLinkedEntities, whose list SupportsEvent consults, and UpdateState, which recolors the
 * background. Initialize must run before either does anything, since both need the proxy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Utils;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// TextItem is used to show a text in map inside a TextBox and a TextBlock.
    /// </summary>
    /// <seealso cref="Lantedor.Platform.Maps.Items.LinksItem" />
    public class TextItem : LinksItem
    {
        /// <summary>
        /// Dependency property for <see cref="IsInEditMode"/>.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(TextItem));

        /// <summary>
        /// Dependency property for <see cref="IsShadowDisplayed"/>.
        /// </summary>
        public static readonly DependencyProperty IsShadowDisplayedProperty = DependencyProperty.Register("IsShadowDisplayed", typeof(bool), typeof(TextItem), new PropertyMetadata(true));

        /// <summary>
        /// Dependency property for <see cref="TextAlignment"/>.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(TextItem));

        /// <summary>
        /// Dependency property for <see cref="TextDecorations"/>.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(TextItem));

        /// <summary>
        /// Dependency property for <see cref="Text"/>.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextItem), new PropertyMetadata(TLanguage.GetString(2223), null, OnTextPropertyCoerceValueCallback));

        /// <summary>
        /// Template part "PART_TextBox", looked up in OnApplyTemplate; it stays null when the
        /// applied template has no part of that name.
        /// </summary>
        [AllowNull]
        private TextBox m_textBox;

        /// <summary>
        /// Template part "PART_TextBlock"; OnTextboxLostFocus reads its IsMouseOver to decide
        /// whether to leave edit mode.
        /// </summary>
        [AllowNull]
        private TextBlock m_textBlock;

        /// <summary>
        /// Entities which are linked to this item.
        /// </summary>
        protected List<Guid> m_linkedEntities;

        /// <summary>
        /// Set only by the parameterless constructor, used for items the user creates, and cleared
        /// the first time a template with a text box is applied, so the focus-and-select step runs
        /// once per item.
        /// </summary>
        private bool m_newlyCreated;

        /// <summary>
        /// True if the <see cref="MouseEnter"/>'s action has been preformed when user hovers the mouse over the item.
        /// </summary>
        private bool m_hasMouseEnterNotification;

        /// <summary>
        /// Gets or sets a value indicating whether the TextBox is in edit mode.
        /// </summary>
        /// <value><c>true</c> if the TextBox is in edit mode; otherwise, <c>false</c>.</value>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shadow is shown.
        /// </summary>
        /// <value><c>true</c> if the shadow is shown; otherwise, <c>false</c>.</value>
        public bool IsShadowDisplayed
        {
            get { return (bool)GetValue(IsShadowDisplayedProperty); }
            set { SetValue(IsShadowDisplayedProperty, value); }
        }

        /// <inheritdoc/>
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType> { EntityType.Area, EntityType.Camera, EntityType.Door, EntityType.FloorSelector };

        /// <inheritdoc/>
        public override IList<Guid> LinkedEntities => m_linkedEntities;

        /// <inheritdoc/>
        public override bool SupportsIdentity => true;

        /// <summary>
        /// Value used in the TextBlock.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Alignment of the text in the TextBlock and TextBox.
        /// </summary>
        /// <seealso cref="System.Windows.TextAlignment.Center" />
        /// <seealso cref="System.Windows.TextAlignment.Left" />
        /// <seealso cref="System.Windows.TextAlignment.Right" />
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the decorations associated with the TextProperty.
        /// </summary>
        /// <value>The decorations.</value>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <inheritdoc/>
        public override Guid Type => EntityTypeId.Text;

        /// <inheritdoc/>
        static TextItem()
        {
            // Makes WPF look up a default style keyed to TextItem rather than to the base class,
            // which is where a template providing the PART_ names would come from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextItem), new FrameworkPropertyMetadata(typeof(TextItem)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextItem"/> class.
        /// </summary>
        public TextItem() : base(null)
        {
            // Defaults for a freshly created item: 20-unit black text with no background brush.
            FontSize = 20;
            Foreground = Brushes.Black;
            Background = null;

            // Used to tell the item that it has been created by the user, so it has to display its TextBox
            // so the text can be changed.
            m_newlyCreated = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextItem"/> class from a <see cref="MOText"/> object.
        /// </summary>
        /// <param name="text">The MOText object.</param>
        public TextItem(MOText text) : base(text)
        {
            // With a null MOText every property keeps its dependency-property default, while the
            // base still receives the null object.
            if (text != null)
            {
                // Each brush is frozen after creation; a frozen Freezable is immutable and can be
                // shared without change tracking.
                Background = new SolidColorBrush(text.Background);
                Background.Freeze();

                BorderBrush = new SolidColorBrush(text.BorderColor);
                BorderBrush.Freeze();

                BorderThickness = text.BorderThickness;

                FontFamily = text.FontFamily;

                FontSize = text.FontSize;

                FontStyle = text.FontStyle;

                FontWeight = text.FontWeight;

                Foreground = new SolidColorBrush(text.Foreground);
                Foreground.Freeze();

                IsShadowDisplayed = text.IsShadowDisplayed;

                Opacity = text.Opacity;

                Text = text.Text;

                TextAlignment = text.TextAlignment;

                // Only underline survives the round trip, as a single boolean; FillMapObject
                // writes it back by checking the first decoration.
                TextDecorations = text.FontIsUnderline ? new TextDecorationCollection(System.Windows.TextDecorations.Underline) : null;

                ItemStateColors = text.StateColors;

                // A missing link becomes Guid.Empty, which the rest of the class treats as "no
                // linked entity" in UpdateLinkedEntities, HandleMouseEnter, HandleSingleClick and
                // SupportsEvent.
                EntityId = text.Link ?? Guid.Empty;
            }
        }

        /// <summary>
        /// Called when the text used in the <see cref="TextBlock"/> or <see cref="TextBox"/> has changed.
        /// </summary>
        public event EventHandler<EventArgs> TextChanged;

        /// <inheritdoc/>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IMapInstance mapInstance)
        {
            // Base initialization comes first because UpdateLinkedEntities and UpdateState both
            // read Proxy and do nothing while it is null.
            base.Initialize(workspace, mapInstance);
            UpdateLinkedEntities();

            UpdateState();
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are attached only when the template supplies the part; otherwise none of
            // the editing handlers below are wired.
            m_textBox = Template?.FindName("PART_TextBox", this) as TextBox;
            if (m_textBox != null)
            {
                m_textBox.TextChanged += OnTextboxTextChanged;
                m_textBox.LostFocus += OnTextboxLostFocus;
                m_textBox.IsVisibleChanged += OnTextBoxIsVisibleChanged;
                m_textBox.PreviewMouseDown += OnPreviewMouseDownTextBox;

                // Focusing and then selecting all text lets the first keystroke replace the
                // default text of a newly created item.
                if (m_newlyCreated)
                {
                    IsInEditMode = true;

                    // We have to get focus to be able to change the Text.
                    m_textBox.Focus();

                    // When we created a new TextItem, we always want to have the TextBox visible so the user
                    // can start writing right away.
                    m_textBox.SelectAll();

                    // Is not newly created anymore.
                    m_newlyCreated = false;
                }
            }

            m_textBlock = Template?.FindName("PART_TextBlock", this) as TextBlock;
            if (m_textBlock != null)
            {
                m_textBlock.PreviewKeyDown += OnPreviewKeyDownTextBlock;
            }
        }

        /// <summary>
        /// In designer mode a press switches to edit mode, captures the mouse and moves the caret
        /// to the character nearest the pointer; a negative index from GetCharacterIndexFromPoint
        /// leaves the caret where it was.
        /// </summary>
        private void OnPreviewMouseDownTextBox(object sender, MouseButtonEventArgs e)
        {
            if (IsInDesignerMode)
            {
                IsInEditMode = true;
                m_textBox.Focus();
                m_textBox.CaptureMouse();

                Cursor = Cursors.Arrow;

                int cursorIndex = m_textBox.GetCharacterIndexFromPoint(Mouse.GetPosition(m_textBox), true);
                if (cursorIndex >= 0)
                {
                    m_textBox.CaretIndex = cursorIndex;
                }
            }

            // The press is marked handled in every mode, so the text box never processes it
            // itself; outside designer mode a click on it therefore does nothing.
            e.Handled = true;
        }

        private void OnPreviewKeyDownTextBlock(object sender, KeyEventArgs e)
        {
            // F2 on the text block is the keyboard route into editing, again only in designer
            // mode.
            if ((e.Key == Key.F2) && IsInDesignerMode)
            {
                IsInEditMode = true;
                m_textBox.Focus();
            }
        }

        /// <inheritdoc/>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Fix shortcut of keyboard for - and +
            if ((e.Key == Key.OemMinus) || (e.Key == Key.Subtract) || (e.Key == Key.OemPlus) || (e.Key == Key.Add))
            {
                // The key's character is injected into the text box as text input, and marking the
                // key handled stops it from being routed on as a shortcut.
                var inputTextD = new TextComposition(InputManager.Current, m_textBox, Utilities.ConvertKeyToString(e.Key));

                TextCompositionManager.StartComposition(inputTextD);
                e.Handled = true;
            }
        }

        private static void OnPropertyEntityIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextItem item)
            {
                item.OnEntityIdChanged();
            }
        }

        /// <inheritdoc/>
        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();

            // Without a map host nothing is refreshed; with one, the monitor filter is updated
            // first so events for the new entity reach the map, then linked entities and color are
            // recomputed.
            if (MapHost != null)
            {
                MapHost.UpdateEntityMonitorFilter();
                UpdateLinkedEntities();

                // Update state
                UpdateState();
            }
        }

        private void UpdateLinkedEntities()
        {
            // When skipped, m_linkedEntities keeps whatever it held before, possibly null, which
            // is why SupportsEvent null-checks it.
            if ((Proxy == null) || IsInDesignerMode || m_entityId == Guid.Empty)
            {
                return;
            }

            // The returned list backs both LinkedEntities and the SourceEntityGuid and
            // AccessControlUnitGuid checks in SupportsEvent.
            m_linkedEntities = MapsHelper.GetLinkedEntities(Proxy, m_entityId);
        }

        /// <inheritdoc/>
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Double-click enters edit mode in designer mode before the base class handles the
            // click.
            if (IsInDesignerMode)
            {
                IsInEditMode = true;
                m_textBox.Focus();
            }

            base.OnPreviewMouseDoubleClick(e);
        }

        private void OnTextboxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Raised from the text box's change event and only in designer mode, so at run time no
            // TextChanged notification is sent.
            if (TextChanged != null && IsInDesignerMode)
            {
                TextChanged.Invoke(this, new EventArgs());
            }
        }

        private void OnTextBoxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus is deferred to SystemIdle priority so it runs after pending layout and
            // visibility work; the conditions are re-checked inside because they can change before
            // the callback runs.
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                if ((m_textBox != null) && m_textBox.IsVisible && IsInEditMode)
                {
                    // If TextBox is in edit mode (visible) we have focus it.
                    m_textBox.Focus();
                }
            }));
        }

        private void OnTextboxLostFocus(object sender, RoutedEventArgs e)
        {
            // While the pointer is over the text block, losing focus does not end editing, so
            // clicking the text block does not drop the item out of edit mode.
            if (!m_textBlock.IsMouseOver)
            {
                IsInEditMode = false;
            }
        }

        /// <inheritdoc/>
        protected override bool HandleDoubleClick()
        {
            // A double click gets the base class's single-click behavior; the tile logic of this
            // class's HandleSingleClick override is not run.
            return base.HandleSingleClick();
        }

        /// <inheritdoc/>
        protected override bool HandleMouseEnter()
        {
            // A hover notification is considered only for a linked item on a map host that is not
            // already showing one for it; the hand cursor is set even when not monitoring, but the
            // flag is set and true returned only while monitoring.
            if (MapHost != null && EntityId != Guid.Empty && !MapHost.HasNotification(this))
            {
                Cursor = Cursors.Hand;

                if (MapHost.IsMonitoring)
                {
                    MapHost.DisplayNotification(this, EntityId, false);
                    m_hasMouseEnterNotification = true;
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        protected override bool HandleMouseLeave()
        {
            // Only undoes what HandleMouseEnter did. The cursor is always reset, but the
            // notification stays up while the links box is open or an alarm notification is shown
            // for this item.
            if (m_hasMouseEnterNotification)
            {
                m_hasMouseEnterNotification = false;
                Cursor = Cursors.Arrow;

                if (MapHost != null && MapHost.IsMonitoring && EntityId != Guid.Empty && !IsLinksBoxOpen && !MapHost.HasAlarmNotification(this))
                {
                    MapHost.HideNotification(this);
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        protected override bool HandleSingleClick()
        {
            var isClickHandled = base.HandleSingleClick();

            // Tile handling applies only to items with neither links nor floors: selecting shows a
            // tile built for the entity, deselecting hides it. When the builder returns null, the
            // base result is kept.
            if (!Links.Any() && !GetFloors().Any())
            {
                var builderService = Workspace.Services.Get<ITileContentBuilderService>();
                if ((MapHost != null) && (m_entityId != Guid.Empty) && (builderService != null))
                {
                    if (IsSelected)
                    {
                        var content = builderService.Build(EntityId);
                        if (content != null)
                        {
                            MapHost.DisplayTile(this, content, true);
                            isClickHandled = true;
                        }
                    }
                    else
                    {
                        MapHost.HideTile(this, false);
                        isClickHandled = true;
                    }
                }
            }

            return isClickHandled;
        }

        /// <inheritdoc/>
        public override bool SupportsEvent(FieldsCollection fields)
        {
            // No fields or no linked entity means no event can concern this item.
            if (fields is null || EntityId.Equals(Guid.Empty))
            {
                return false;
            }

            // Checks run from most to least direct: the event's alarm involves the entity, the
            // entity is the event source, and then the source or access control unit id is among
            // the linked entities. For example, an event whose SourceEntityGuid is in
            // m_linkedEntities returns true.
            if (MapFieldsCollectionHelper.IsAttachedToAlarm(Workspace, EntityId, fields) ||
                MapFieldsCollectionHelper.IsSourceOf(EntityId, fields))
            {
                return true;
            }

            var sourceEntityGuid = fields.GetValueOrDefault<Guid>("SourceEntityGuid");
            if (sourceEntityGuid != Guid.Empty && m_linkedEntities is not null && m_linkedEntities.Contains(sourceEntityGuid))
            {
                return true;
            }

            var accessControlUnitGuid = fields.GetValueOrDefault<Guid>("AccessControlUnitGuid");
            if (accessControlUnitGuid != Guid.Empty && m_linkedEntities is not null && m_linkedEntities.Contains(accessControlUnitGuid))
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            // A CSS validity flag forces an update only when the update concerns this item's own
            // entity; for other entities the base decision stands.
            bool isUpdateRequired = base.IsUpdateRequired(updateData);

            if (updateData.EntityGuid == m_entityId)
            {
                isUpdateRequired |= updateData.ValidFlag.HasFlag(ValidFlags.Css);
            }

            return isUpdateRequired;
        }

        /// <inheritdoc/>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);
            // Recolors after every update the base applies, since the entity's state may have
            // changed.
            UpdateState();
        }

        private static object OnTextPropertyCoerceValueCallback(DependencyObject d, object newValue)
        {
            // Strings have every match of the pattern removed; null or any non-string value is
            // coerced to an empty string, so Text never reads back null.
            if (newValue is string valueAsString)
            {
                return Regex.Replace(valueAsString, "​", string.Empty);
            }

            return string.Empty;
        }

        /// <inheritdoc/>
        protected override IMapObject CreateMapObject()
        {
            // Supplies the persisted object type that FillMapObject and OnInvalidated expect.
            return new Lantedor.Platform.Maps.MapObjects.MOText();
        }

        /// <inheritdoc/>
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);

            if (obj is MOText mapTextObj)
            {
                // The link is reset before being conditionally set, so clearing EntityId removes a
                // previously stored link instead of leaving it.
                mapTextObj.Link = null;
                if (EntityId != Guid.Empty)
                {
                    mapTextObj.Link = EntityId;
                }

                // Colors are written only for solid brushes; any other brush type leaves the
                // object's previous color in place.
                if (Background is SolidColorBrush backgroundAsBrush)
                {
                    mapTextObj.Background = backgroundAsBrush.Color;
                }

                if (BorderBrush is SolidColorBrush borderBrushAsBrush)
                {
                    mapTextObj.BorderColor = borderBrushAsBrush.Color;
                }

                if (Foreground is SolidColorBrush foregroundAsBrush)
                {
                    mapTextObj.Foreground = foregroundAsBrush.Color;
                }

                mapTextObj.BorderThickness = BorderThickness;

                mapTextObj.FontFamily = FontFamily;

                mapTextObj.FontSize = FontSize;

                mapTextObj.FontStyle = FontStyle;

                mapTextObj.FontWeight = FontWeight;

                mapTextObj.IsShadowDisplayed = IsShadowDisplayed;

                mapTextObj.Opacity = Opacity;

                mapTextObj.Text = Text;

                // Set textboxes alignement
                mapTextObj.TextAlignment = TextAlignment;

                // Null decorations, an empty collection or a non-underline first decoration all
                // store false.
                mapTextObj.FontIsUnderline = TextDecorations?.FirstOrDefault()?.Location == TextDecorationLocation.Underline;

                mapTextObj.StateColors = ItemStateColors;
            }
        }

        /// <inheritdoc/>
        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);

            // Mirrors the MOText constructor, so an invalidated map object resynchronizes every
            // visual property from the stored object.
            if (MapObject is MOText textObj)
            {
                FontFamily = textObj.FontFamily;
                FontSize = textObj.FontSize;
                FontStyle = textObj.FontStyle;
                Background = new SolidColorBrush(textObj.Background);
                Background.Freeze();
                BorderBrush = new SolidColorBrush(textObj.BorderColor);
                BorderBrush.Freeze();
                BorderThickness = textObj.BorderThickness;
                FontWeight = textObj.FontWeight;
                Foreground = new SolidColorBrush(textObj.Foreground);
                Foreground.Freeze();
                IsShadowDisplayed = textObj.IsShadowDisplayed;
                Text = textObj.Text;
                TextAlignment = textObj.TextAlignment;
                Opacity = textObj.Opacity;

                TextDecorations = textObj.FontIsUnderline ? new TextDecorationCollection(System.Windows.TextDecorations.Underline) : null;

                ItemStateColors = textObj.StateColors;

                EntityId = textObj.Link ?? Guid.Empty;

                // Recolors last, after the link and state colors from the object are in place.
                UpdateState();
            }
        }

        private void UpdateState()
        {
            // Skipped in designer mode and without a proxy, so the background set from the MOText
            // stays as is there; otherwise it is computed from the linked entity, the item's state
            // colors and the stored background color.
            if (Proxy != null && !IsInDesignerMode && MapObject is MOText mapObject)
            {
                this.Background = ItemColorHelper.GetShapeColor(Proxy, m_entityId, ItemStateColors, mapObject.Background);
            }
        }
    }
}
