/*
 * WPF code-behind for a map notification about an access-granted event. Setting Event copies the
 * event name and timestamp from its field bag into bound properties. When a cardholder guid is
 * present and Initialize has supplied a workspace, it also loads that cardholder's name and
 * picture. Mouse movement expands the description panel through a NotificationControlAnimater, and
 * leaving starts its collapse timer. A click selects the related map item and feeds it the event's
 * fields.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Items;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    public partial class AccessGrantedNotificationControl : IWorkspaceExtension
    {
        public static readonly DependencyProperty CardholderImageProperty =
            DependencyProperty.Register("CardholderImage", typeof(ImageSource), typeof(AccessGrantedNotificationControl), new PropertyMetadata(null));

        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(AccessGrantedNotificationControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty EventTimeProperty =
            DependencyProperty.Register("EventTime", typeof(string), typeof(AccessGrantedNotificationControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CardholderNameProperty =
            DependencyProperty.Register("CardholderName", typeof(string), typeof(AccessGrantedNotificationControl), new PropertyMetadata(string.Empty));


        /// <summary>
        /// Event is the only input with a change callback; EventName, EventTime, CardholderName and
        /// CardholderImage are written from it for the XAML to bind.
        /// </summary>
        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register("Event", typeof(EventBox), typeof(AccessGrantedNotificationControl),
                new PropertyMetadata(null, OnEventPropertyChanged));

        public static readonly DependencyProperty EntityProperty =
            DependencyProperty.Register("Entity", typeof(EntityMapItem), typeof(AccessGrantedNotificationControl),
                new PropertyMetadata(null));

        private IWorkspace m_workspace;
        private readonly NotificationControlAnimater m_controlAnimater;

        public EventBox Event
        {
            get { return (EventBox)GetValue(EventProperty); }
            set { SetValue(EventProperty, value); }
        }

        public EntityMapItem Entity
        {
            get { return (EntityMapItem)GetValue(EntityProperty); }
            set { SetValue(EntityProperty, value); }
        }

        public ImageSource CardholderImage
        {
            get
            {
                return (ImageSource)GetValue(CardholderImageProperty);
            }
            set
            {
                SetValue(CardholderImageProperty, value);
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

        public string EventTime
        {
            get
            {
                return (string)GetValue(EventTimeProperty);
            }
            set
            {
                SetValue(EventTimeProperty, value);
            }
        }

        public string CardholderName
        {
            get
            {
                return (string)GetValue(CardholderNameProperty);
            }
            set
            {
                SetValue(CardholderNameProperty, value);
            }
        }

        public AccessGrantedNotificationControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since m_descriptionPanel is created by the XAML
            // load.
            m_controlAnimater = new NotificationControlAnimater(m_descriptionPanel);
        }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // The cast throws InvalidCastException unless the workspace also implements the
            // Epsilon IWorkspace. Event values set before this call skip the cardholder lookup.
            m_workspace = (IWorkspace)workspace;
        }

        /// <summary>
        /// Runs each time the Event value changes and rebuilds the displayed fields.
        /// </summary>
        private static void OnEventPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AccessGrantedNotificationControl;
            control?.OnEventChanged();
        }

        /// <summary>
        /// This class never changes the animater's always-visible mode, so the panel waits for the
        /// mouse to expand. Fields missing from the event keep their previous values.
        /// </summary>
        private void OnEventChanged()
        {
            if (Event != null)
            {
                if (Event.Fields.Contains("EventName"))
                {
                    EventName = Event.Fields["EventName"] as string;
                }
                if (Event.Fields.Contains("EventTimestamp"))
                {
                    object date = Event.Fields["EventTimestamp"];
                    // Formatting is left to the boxed value's ToString, e.g. a DateTime appears in
                    // the current culture's default format.
                    EventTime = (date).ToString();
                }
                if (Event.Fields.Contains("CardholderGuid"))
                {
                    // A value that is not a Guid is treated as Guid.Empty, which skips the lookup.
                    var guid = (Event.Fields["CardholderGuid"] is Guid) ? (Guid)Event.Fields["CardholderGuid"] : Guid.Empty;
                    if (guid != Guid.Empty && m_workspace != null)
                    {
                        var cardholder = m_workspace.Proxy.EntityManager.GetEntity<IBOCardholder>(guid);
                        if (cardholder != null)
                        {
                            // The name is built as first name, a space, then last name, e.g. first
                            // A and last B give "A B".
                            CardholderName = cardholder.FirstName + " " + cardholder.LastName;
                            // The picture comes through ISupportPicture, so the cardholder object
                            // must implement it or the cast throws.
                            CardholderImage = ((ISupportPicture)cardholder).GetPicture();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the map item's bubble this event's fields and selects the item, clearing
        /// KeepBubbleOpen first.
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
        /// Sets the hand cursor and asks the animater to expand the description panel; repeats are
        /// ignored until the mouse leaves.
        /// </summary>
        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_controlAnimater.DisplayControl();
            Cursor = System.Windows.Input.Cursors.Hand;
        }

        /// <summary>
        /// Restores the arrow cursor and starts the timer, so the panel collapses on a later
        /// one-second tick.
        /// </summary>
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_controlAnimater.StartTimer();
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
    }
}
