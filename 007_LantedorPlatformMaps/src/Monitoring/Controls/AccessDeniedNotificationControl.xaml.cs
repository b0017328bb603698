/*
 * WPF code-behind for a map notification about an access-denied event. Setting Event fills the
 * bound EventName, EventTime, CardholderName and CardholderImage properties from the event's field
 * bag, looks the cardholder up through the workspace proxy, and re-evaluates the
 * forgive-antipassback command for the event. A NotificationControlAnimater expands the
 * description panel while the mouse is over the control and collapses it later. When the event
 * names no cardholder, the panel is kept expanded instead. Initialize must run before Event is
 * set, or the cardholder lookup and command refresh are skipped.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Items;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    public partial class AccessDeniedNotificationControl : IWorkspaceExtension
    {
        public static readonly DependencyProperty CardholderImageProperty =
            DependencyProperty.Register("CardholderImage", typeof(ImageSource), typeof(AccessDeniedNotificationControl), new PropertyMetadata(null));

        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(AccessDeniedNotificationControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty EventTimeProperty =
            DependencyProperty.Register("EventTime", typeof(string), typeof(AccessDeniedNotificationControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CardholderNameProperty =
            DependencyProperty.Register("CardholderName", typeof(string), typeof(AccessDeniedNotificationControl), new PropertyMetadata(string.Empty));


        /// <summary>
        /// Only Event has a change callback; the other display properties are outputs written by
        /// OnEventChanged and read by the XAML bindings.
        /// </summary>
        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register("Event", typeof(EventBox), typeof(AccessDeniedNotificationControl),
                new PropertyMetadata(null, OnEventPropertyChanged));

        public static readonly DependencyProperty EntityProperty =
            DependencyProperty.Register("Entity", typeof(EntityMapItem), typeof(AccessDeniedNotificationControl),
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

        public AccessDeniedNotificationControl()
        {
            InitializeComponent();
            // The animater needs m_descriptionPanel, which exists only after InitializeComponent
            // has loaded the XAML.
            m_controlAnimater = new NotificationControlAnimater(m_descriptionPanel);
        }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // Throws InvalidCastException unless the workspace also implements the Epsilon
            // IWorkspace. The button is bound to the ForgiveAntipassback command here, so it has
            // no command until Initialize runs.
            m_workspace = (IWorkspace)workspace;
            m_buttonForgiveAntiPassback.Initialize(m_workspace, WorkspaceCommands.ForgiveAntipassback);
        }

        /// <summary>
        /// Static WPF callback that forwards to the instance, so the display fields are rebuilt
        /// each time the Event value changes.
        /// </summary>
        private static void OnEventPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AccessDeniedNotificationControl;
            control?.OnEventChanged();
        }

        /// <summary>
        /// Fields missing from the event leave the previous values in place, so a reused control
        /// can still show data from an earlier event.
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
                    // Uses the boxed value's own ToString, so a DateTime shows in the current
                    // culture's default format.
                    EventTime = (date).ToString();
                }
                if (Event.Fields.Contains("CardholderGuid"))
                {
                    // Any non-Guid value counts as Guid.Empty, meaning no cardholder.
                    var guid = (Event.Fields["CardholderGuid"] is Guid) ? (Guid)Event.Fields["CardholderGuid"] : Guid.Empty;
                    if (guid != Guid.Empty && m_workspace != null)
                    {
                        var cardholder = m_workspace.Proxy.EntityManager.GetEntity<IBOCardholder>(guid);
                        if (cardholder != null)
                        {
                            CardholderName = cardholder.FirstName + " " + cardholder.LastName;
                            CardholderImage = ((ISupportPicture)cardholder).GetPicture();
                            // A known cardholder lets the description panel collapse again after
                            // the mouse leaves.
                            m_controlAnimater.SetIsControlAlwaysVisible(false);
                        }
                    }
                    else if (guid == Guid.Empty)
                    {
                        // With no cardholder the panel is expanded and kept open. A non-empty guid
                        // with no workspace or no matching cardholder leaves the mode unchanged.
                        m_controlAnimater.SetIsControlAlwaysVisible(true);
                    }
                }

                if (m_workspace != null)
                {
                    // The event's fields are passed as the command parameter, so
                    // ForgiveAntipassback is re-evaluated for this event.
                    m_workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ForgiveAntipassback, Event.Fields);
                }
            }
        }

        /// <summary>
        /// Clicking the notification hands the event's fields to the map item's bubble and selects
        /// the item, with KeepBubbleOpen cleared first.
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
        /// Each move asks the animater to expand; repeats are ignored until the mouse leaves.
        /// </summary>
        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_controlAnimater.DisplayControl();
            Cursor = System.Windows.Input.Cursors.Hand;
        }

        /// <summary>
        /// Leaving starts the collapse timer, which does nothing while the panel is in
        /// always-visible mode.
        /// </summary>
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_controlAnimater.StartTimer();
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// As a preview handler, this runs before the button's own handling of the click, and it
        /// closes the map item's bubble.
        /// </summary>
        private void OnBtnForgiveAntiPassbackPreviewMouseUp(object sender, RoutedEventArgs e)
        {
            if (Entity != null)
            {
                Entity.KeepBubbleOpen = false;
                Entity.IsBubbleVisible = false;
            }
        }
    }
}
