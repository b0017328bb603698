/*
 * WPF code-behind for a generic event notification on the map. Setting Event fills EventName and
 * EventDescription from the event's field bag and hides the description line when it is empty. It
 * then paints the control with the brush from GetBackgroundColor, which subclasses can override.
 * When a background brush exists, IdealTextColor picks black or white text for contrast and
 * publishes it through IdealForegroundColor. A click selects the related map item and hands its
 * bubble the event's fields.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Items;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    public partial class EventNotificationControl : IWorkspaceExtension
    {
        public static readonly DependencyProperty EntityProperty =
            DependencyProperty.Register("Entity", typeof(EntityMapItem), typeof(EventNotificationControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty EventDescriptionProperty =
            DependencyProperty.Register("EventDescription", typeof(string), typeof(EventNotificationControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(EventNotificationControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register("Event", typeof(EventBox), typeof(EventNotificationControl),
                new PropertyMetadata(null, OnEventPropertyChanged));

        /// <summary>
        /// Black is kept until an event with a background color sets another value.
        /// </summary>
        public static readonly DependencyProperty IdealForegroundColorProperty =
            DependencyProperty.Register("IdealForegroundColor", typeof(SolidColorBrush), typeof(EventNotificationControl),
                new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public EntityMapItem Entity
        {
            get { return (EntityMapItem)GetValue(EntityProperty); }
            set { SetValue(EntityProperty, value); }
        }

        public EventBox Event
        {
            get { return (EventBox)GetValue(EventProperty); }
            set { SetValue(EventProperty, value); }
        }

        public string EventDescription
        {
            get
            {
                return (string)GetValue(EventDescriptionProperty);
            }
            set
            {
                SetValue(EventDescriptionProperty, value);
            }
        }

        public string EventName
        {
            get
            {
                return (string)GetValue(EventNameProperty);
            }
            set
            {
                SetValue(EventNameProperty, value);
            }
        }

        public SolidColorBrush IdealForegroundColor
        {
            get
            {
                return (SolidColorBrush)GetValue(IdealForegroundColorProperty);
            }
            set
            {
                SetValue(IdealForegroundColorProperty, value);
            }
        }

        /// <summary>
        /// Set only by Initialize; GetBackgroundColor overrides use it to look up entities.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        public EventNotificationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs whenever Event changes value and rebuilds the displayed text and colors.
        /// </summary>
        private static void OnEventPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as EventNotificationControl;
            control?.OnEventChanged();
        }

        private void OnEventChanged()
        {
            if (Event != null)
            {
                if (Event.Fields.Contains("EventName"))
                {
                    EventName = Event.Fields["EventName"] as string;
                }

                if (Event.Fields.Contains("EventDescription"))
                {
                    EventDescription = Event.Fields["EventDescription"] as string;
                    // The as string cast gives null for non-string values, which also collapses
                    // the line.
                    m_descriptionTextBlock.Visibility = EventDescription == null || EventDescription.Equals("") ? Visibility.Collapsed : Visibility.Visible;
                }

                SolidColorBrush brush = GetBackgroundColor();

                if (brush != null)
                {
                    // Rebuilds the brush with alpha forced to 255, so a translucent event color is
                    // shown fully opaque.
                    brush = new SolidColorBrush(new Color() {A = 255, B = brush.Color.B, R = brush.Color.R, G = brush.Color.G});
                }

                Background = brush ?? Brushes.Transparent;
                // Without a brush the background is transparent, and the foreground stays as set
                // by an earlier event or keeps the black default.
                if (!Background.Equals(Brushes.Transparent) && brush != null)
                {
                    IdealForegroundColor = new SolidColorBrush(IdealTextColor(brush.Color));
                }
            }
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Hand;
        }

        /// <summary>
        /// Clicking selects the related map item and passes it this event's fields for its bubble,
        /// after clearing KeepBubbleOpen.
        /// </summary>
        private void OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Entity != null)
            {
                Entity.KeepBubbleOpen = false;
                Entity.BubbleEntityFields = Event.Fields;
                Entity.IsSelected = true;
            }
        }

        /// <summary>
        /// Computes brightness with the standard luma weights 0.299, 0.587 and 0.114, and chooses
        /// black text when brightness exceeds 150. Example: yellow (255,255,0) gives 226, and 255 -
        /// 226 = 29 is below 105, so the text is black. Red (255,0,0) gives 76, and 179 is not
        /// below 105, so the text is white.
        /// </summary>
        public System.Windows.Media.Color IdealTextColor(System.Windows.Media.Color bg)
        {
            const int nThreshold = 105;
            int bgDelta = System.Convert.ToInt32((bg.R * 0.299) + (bg.G * 0.587) + (bg.B * 0.114));

            return ((255 - bgDelta) < nThreshold) ? Colors.Black : Colors.White;
        }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // The cast throws InvalidCastException unless the object also implements the Epsilon
            // IWorkspace.
            Workspace = (IWorkspace)workspace;
        }

        /// <summary>
        /// By default, an EventColor field that is present and not empty is parsed into a brush.
        /// Otherwise the result is null, which makes the background transparent.
        /// </summary>
        protected virtual SolidColorBrush GetBackgroundColor()
        {
            SolidColorBrush backroundColor = null;
            if (Event.Fields.Contains("EventColor") && (string)Event.Fields["EventColor"] != string.Empty)
            {
                backroundColor = (SolidColorBrush)new BrushConverter().ConvertFrom(Event.Fields["EventColor"]);
            }
            return backroundColor;
        }
    }
}
