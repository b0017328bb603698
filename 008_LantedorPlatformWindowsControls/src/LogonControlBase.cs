/*
 * Base WPF logon control that signs a user on to a directory through the workspace's
 * IDirectoryService and proxy. Initialize stores the workspace, subscribes to proxy and service
 * events and binds IsConnecting and IsIdleMode one-way to the service. LoadPreferences and then
 * LoadOverrideUserConnectionData fill the fields, first from the saved "Login" options and then
 * from the supplied connection. Connect either resumes an idle session or calls LogOn, and the
 * service's events set the logged-on, buffered and cancel state and add messages through LogEvent.
 * Derived controls supply the visuals through virtual hooks such as Password, ProgressBar,
 * SetFocus and OnConnecting.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Net.Security;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Security.Credentials;
using Lantedor.Platform.Windows.Controls.Dialogs;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Settings;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Lantedor.Platform.Windows.Controls.Dialogs.Security;
using Lantedor.Security.Cryptography;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace.Extensions;
using System.Security.Cryptography;
using Lantedor.Network;
using static Lantedor.Synergis.Common.Enumerations.LogonResultExtensionMethods;
using static Lantedor.Synergis.Common.Interfaces.Translater;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents a control for logging on to an entity directory.
    /// </summary>
    public class LogonControlBase : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// Starts null. LoadPreferences fills it from the "DatastoreHistory" option only when
        /// EnableServersHistory is true, and LoadOverrideUserConnectionData adds to it only when it
        /// is not null.
        /// </summary>
        public static readonly DependencyProperty DirectoryHistoryProperty = DependencyProperty.Register(nameof(DirectoryHistory),
                                                                                                          typeof(IList<string>),
                                                                                                          typeof(LogonControlBase),
                                                                                                          new PropertyMetadata(null));

        /// <summary>
        /// Each change calls the virtual OnDirectoryChanged hook through
        /// OnPropertyDirectoryChanged. The value is the directory passed to IDirectoryService.LogOn
        /// by Connect.
        /// </summary>
        public static readonly DependencyProperty DirectoryProperty = DependencyProperty.Register(nameof(Directory),
                                                                                                  typeof(string),
                                                                                                  typeof(LogonControlBase),
                                                                                                  new PropertyMetadata(string.Empty, OnPropertyDirectoryChanged));

        /// <summary>
        /// Holds the newest message. LogEvent sets it, and Initialize, Cancel, OnProxyLoggedOff and
        /// OnIsConnectingChanged reset it to the same translated idle text.
        /// </summary>
        public static readonly DependencyProperty LastEventProperty = DependencyProperty.Register(nameof(LastEvent),
                                                                                                  typeof(string),
                                                                                                  typeof(LogonControlBase),
                                                                                                  new PropertyMetadata(null));

        /// <summary>
        /// This registered property is separate from the Password CLR property below, which derived
        /// controls override with a SecureString. Nothing in this class reads or writes this one.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(nameof(Password),
                                                                                                 typeof(string),
                                                                                                 typeof(LogonControlBase),
                                                                                                 new PropertyMetadata(string.Empty));

        /// <summary>
        /// Has no CLR setter: Initialize binds it one-way to the directory service's IsConnecting,
        /// and the change callback resets LastEvent when connecting stops.
        /// </summary>
        public static readonly DependencyProperty IsConnectingProperty = DependencyProperty.Register(nameof(IsConnecting),
                                                                                                      typeof(bool),
                                                                                                      typeof(LogonControlBase),
                                                                                                      new PropertyMetadata(false, OnPropertyIsConnectingChanged));

        /// <summary>
        /// Bound one-way to the directory service's IsIdleMode in Initialize. Each change is
        /// forwarded to the virtual OnIsIdleModeChanged with the new value.
        /// </summary>
        public static readonly DependencyProperty IsIdleModeProperty = DependencyProperty.Register(nameof(IsIdleMode),
                                                                                                    typeof(bool),
                                                                                                    typeof(LogonControlBase),
                                                                                                    new PropertyMetadata(false, OnPropertyIsIdleModeChanged));

        /// <summary>
        /// Holds the decrypted usernames after LoadPreferences. The encrypted form stays in the
        /// options list read from the "UsernameHistory" option.
        /// </summary>
        public static readonly DependencyProperty UsernameHistoryProperty = DependencyProperty.Register(nameof(UsernameHistory),
                                                                                                        typeof(IList<string>),
                                                                                                        typeof(LogonControlBase),
                                                                                                        new PropertyMetadata(null));

        /// <summary>
        /// Each change calls the virtual OnUsernameChanged hook. The first history entry or the
        /// supplied connection's username fills it.
        /// </summary>
        public static readonly DependencyProperty UsernameProperty = DependencyProperty.Register(nameof(Username),
                                                                                                 typeof(string),
                                                                                                 typeof(LogonControlBase),
                                                                                                 new PropertyMetadata(string.Empty, OnPropertyUsernameChanged));

        /// <summary>
        /// Passed to LogOn together with SupervisorPassword. Hide clears it, so a supervisor name
        /// never carries over to the next time the control is shown.
        /// </summary>
        public static readonly DependencyProperty SupervisorNameProperty = DependencyProperty.Register(nameof(SupervisorName),
                                                                                                       typeof(string),
                                                                                                       typeof(LogonControlBase),
                                                                                                       new PropertyMetadata(string.Empty));

        /// <summary>
        /// When true, Connect asks LogOn to use the current Windows account. LoadPreferences forces
        /// it on when WindowsCredentialsAvailaibility is Always.
        /// </summary>
        public static readonly DependencyProperty UseWindowsCredentialProperty = DependencyProperty.Register(nameof(UseWindowsCredential),
                                                                                                             typeof(bool),
                                                                                                             typeof(LogonControlBase),
                                                                                                             new PropertyMetadata(false));

        /// <summary>
        /// Set from the "RestrictConnectionParamsAccess" option. When true, LoadPreferences takes
        /// the directory from "DefaultLogonDirectory" instead of from history.
        /// </summary>
        public static readonly DependencyProperty ForceLogonDirectoryProperty = DependencyProperty.Register(nameof(ForceLogonDirectory),
                                                                                                            typeof(bool),
                                                                                                            typeof(LogonControlBase),
                                                                                                            new PropertyMetadata(false));

        #endregion Dependency properties

        #region Read-only dependency properties

        /// <summary>
        /// Read-only keys can be set only through this class. This one holds the formatted queue
        /// text that OnProxyLogonProgress builds when the progress bar is reset.
        /// </summary>
        private static readonly DependencyPropertyKey BufferedConnectionTextPropertyKey = DependencyProperty.RegisterReadOnly(nameof(BufferedConnectionText),
                                                                                                                          typeof(string),
                                                                                                                          typeof(LogonControlBase),
                                                                                                                          new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to true. UpdateCancellationFlag recomputes it whenever IsBuffered or IsLoggedOn
        /// changes.
        /// </summary>
        private static readonly DependencyPropertyKey CanCancelPropertyKey = DependencyProperty.RegisterReadOnly(nameof(CanCancel),
                                                                                                                 typeof(bool),
                                                                                                                 typeof(LogonControlBase),
                                                                                                                 new PropertyMetadata(true));

        /// <summary>
        /// True while OnProxyLogonProgress reports a queue position above 1. Each change recomputes
        /// CanCancel.
        /// </summary>
        private static readonly DependencyPropertyKey IsBufferedPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsBuffered),
                                                                                                                  typeof(bool),
                                                                                                                  typeof(LogonControlBase),
                                                                                                                  new PropertyMetadata(false, OnPropertyIsBufferedChanged));

        /// <summary>
        /// Set true by the BeforeLoggedOn handler and by a Busy logon status, and set false on
        /// failure, logoff and reset. Each change recomputes CanCancel.
        /// </summary>
        private static readonly DependencyPropertyKey IsLoggedOnPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsLoggedOn),
                                                                                                                  typeof(bool),
                                                                                                                  typeof(LogonControlBase),
                                                                                                                  new PropertyMetadata(false, OnPropertyIsLoggedOnChanged));

        /// <summary>
        /// Updated from every LogonStatus event. OnProxyLogonProgress uses it to notice a new
        /// server and reset the progress bar.
        /// </summary>
        private static readonly DependencyPropertyKey ServerPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Server),
                                                                                                              typeof(string),
                                                                                                              typeof(LogonControlBase),
                                                                                                              new PropertyMetadata(string.Empty));

        /// <summary>
        /// Toggled through ChangeSupervisorLogonPanelVisibility. It turns true on the
        /// supervisor-related logon failures and false in Hide.
        /// </summary>
        public static readonly DependencyProperty IsSupervisorLogonRequiredProperty =
                    DependencyProperty.Register("IsSupervisorLogonRequired",
                    typeof(bool), typeof(LogonControlBase),
                    new PropertyMetadata(false));

        /// <summary>
        /// The coerce callback can force this to true: while not logged on and the configuration
        /// service reports RemoteConfig, any value assigned here is coerced to true.
        /// </summary>
        public static readonly DependencyProperty AutoConnectingProperty = DependencyProperty.Register("AutoConnecting",
                                                                                                        typeof(bool),
                                                                                                        typeof(LogonControlBase),
                                                                                                        new PropertyMetadata(false,
                                                                                                                             OnPropertyAutoConnectingChanged,
                                                                                                                             OnPropertyAutoConnectingCoerceValue));

        /// <summary>
        /// Defaults to Never. LoadPreferences reads it from "UseWindowsCredentials", and the value
        /// Always forces UseWindowsCredential on.
        /// </summary>
        public static readonly DependencyProperty WindowsCredentialsAvailaibilityProperty =
            DependencyProperty.Register("WindowsCredentialsAvailaibility",
            typeof(WindowsCredentialsLogin), typeof(LogonControlBase),
            new PropertyMetadata(WindowsCredentialsLogin.Never));

        #endregion Read-only dependency properties

        #region Constants

        /// <summary>
        /// Upper bound on ConnectionEvents. LogEvent trims the oldest entries after each add, so at
        /// most 100 remain.
        /// </summary>
        private const int EventThreshold = 100;

        #endregion Constants

        #region Private constructors

        /// <summary>
        /// Runs once, before first use of the type. The property initializers set both history
        /// flags to true before this body runs, so they stay true when there is no UI configuration
        /// or no Security section.
        /// </summary>
        static LogonControlBase()
        {
            // Only a UiApplicationConfigurationBase carries the Security settings. Any other
            // configuration type gives null here and leaves the defaults in place.
            var applicationConfigurations = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (applicationConfigurations != null && applicationConfigurations.Security != null)
            {
                EnableUsernamesHistory = applicationConfigurations.Security.EnableUsernamesHistory;
                EnableServersHistory = applicationConfigurations.Security.EnableServersHistory;
            }

            // Compact security-center mode always turns username history off, whatever the
            // configuration says. For example, configured true and compact true gives false.
            EnableUsernamesHistory &= !FeatureAvailabilityManager.IsSecurityCenterCompact;
        }

        #endregion Private constructors

        #region Fields

        /// <summary>
        /// Resolved from Workspace.Services in Initialize and may be null. Connect, the
        /// subscriptions and the bindings all do nothing without it.
        /// </summary>
        protected IDirectoryService m_directoryService;
        /// <summary>
        /// Used only in Connect's idle-mode path. If it is null, an idle-mode Connect falls through
        /// to a normal LogOn.
        /// </summary>
        protected IInputDetectionService m_inputDetectionService;
        private bool m_disposed;
        /// <summary>
        /// Refocused after a cancelled logon and after a PrivilegeNecessaryToLogOnNotGranted
        /// failure. This class never assigns it, so it stays null unless a subclass sets it.
        /// </summary>
        protected IInputElement m_lastFocusedElement;
        /// <summary>
        /// The server that was current when the progress bar was last reset. OnProxyLogonProgress
        /// compares it with Server, ignoring case, to detect a switch to another server.
        /// </summary>
        private string m_previousServer;
        /// <summary>
        /// Null means the progress bar has not been sized for the current queue yet.
        /// ResetLoginValues, a logon failure and a Busy status clear it, so the next progress event
        /// resets the bar's Maximum.
        /// </summary>
        private int? m_queueLength;
        /// <summary>
        /// Becomes true the first time the control is shown outside idle mode. After that, each
        /// later show reloads preferences, and LoadOverrideUserConnectionData no longer copies
        /// AutoConnect into AutoConnecting.
        /// </summary>
        private bool m_hasAlreadyBecomeVisible;

        /// <summary>
        /// The object that contains the Datastore connection and logon/password information.
        /// </summary>
        private IDirectoryConnection m_directoryConnection;

        /// <summary>
        /// Provides information to the directory that can potentially be used for multi factor authentication.
        /// </summary>
        protected DomainLoginInfo m_domainInfo;
        private readonly AutoResetEvent m_passwordChangeEvent = new AutoResetEvent(false);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The constructor only wires events. Workspace, Proxy and the services stay null until
        /// Initialize is called.
        /// </summary>
        public LogonControlBase()
        {
            // Makes the control its own binding source, so bindings in a derived control resolve
            // against these properties.
            DataContext = this;
            Loaded += OnLoaded;
            IsVisibleChanged += OnIsVisibleChanged;
            // Created here rather than in Initialize, so LogEvent and OnProxyLoggedOff can use the
            // collection right away.
            ConnectionEvents = new ObservableCollection<string>();
        }

        #endregion Constructors

        /// <summary>
        /// Loaded from "PreventConnectionToDifferentDirectories" in LoadPreferences and reloaded
        /// after a Busy status. Connect copies it into the proxy login's
        /// PreventDirectoryRedirection before each LogOn.
        /// </summary>
        protected bool PreventConnectionToDifferentDirectories { get; set; }

        #region Public properties

        /// <summary>
        /// Gets the text used when buffer connection text
        /// </summary>
        public string BufferedConnectionText
        {
            get { return (string)GetValue(BufferedConnectionTextPropertyKey.DependencyProperty); }
            private set { SetValue(BufferedConnectionTextPropertyKey, value); }
        }

        /// <summary>
        /// Gets a value indicating whether logon connection is cancelable.
        /// </summary>
        public bool CanCancel
        {
            get { return (bool)GetValue(CanCancelPropertyKey.DependencyProperty); }
            private set { SetValue(CanCancelPropertyKey, value); }
        }

        /// <summary>
        /// Gets a value indicating whether identifies if username history is enabled.
        /// </summary>
        public static bool EnableUsernamesHistory { get; private set; } = true;

        /// <summary>
        /// Gets a value indicating whether identifies if servers history is enabled.
        /// </summary>
        public static bool EnableServersHistory { get; private set; } = true;

        /// <summary>
        /// Gets the events received from the datastore.
        /// </summary>
        public ObservableCollection<string> ConnectionEvents { get; private set; }

        /// <summary>
        /// Gets or sets the datastore to connect to.
        /// </summary>
        public string Directory
        {
            get
            {
                return (string)GetValue(DirectoryProperty);
            }

            protected set
            {
                SetValue(DirectoryProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the known directories where it's possible to connect.
        /// </summary>
        public IList<string> DirectoryHistory
        {
            // The list is used by reference. LoadOverrideUserConnectionData adds to it directly,
            // which changes the options list read by LoadPreferences.
            get { return (IList<string>)GetValue(DirectoryHistoryProperty); }
            set { SetValue(DirectoryHistoryProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether is the datastore is buffered.
        /// </summary>
        public bool IsBuffered
        {
            get { return (bool)GetValue(IsBufferedPropertyKey.DependencyProperty); }
            private set { SetValue(IsBufferedPropertyKey, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the user is connected to a datastore.
        /// </summary>
        public bool IsLoggedOn
        {
            get { return (bool)GetValue(IsLoggedOnPropertyKey.DependencyProperty); }
            private set { SetValue(IsLoggedOnPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the last event received from the datastore.
        /// </summary>
        public string LastEvent
        {
            get { return (string)GetValue(LastEventProperty); }
            set { SetValue(LastEventProperty, value); }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public virtual SecureString Password { get => null; set { } }

        /// <summary>
        /// Gets the currently connected server.
        /// </summary>
        public string Server
        {
            get { return (string)GetValue(ServerPropertyKey.DependencyProperty); }
            private set { SetValue(ServerPropertyKey, value); }
        }

        /// <summary>
        /// Gets a value indicating whether logon is in progress.
        /// </summary>
        public bool IsConnecting
        {
            // No setter: the value comes only from the one-way binding to m_directoryService set
            // up in Initialize.
            get { return (bool)GetValue(IsConnectingProperty); }
        }

        /// <summary>
        /// Gets a value indicating whether logon is in idle mode.
        /// </summary>
        public bool IsIdleMode
        {
            // No setter, for the same reason as IsConnecting. Connect and Cancel read it to choose
            // between resume or log off and a normal logon.
            get { return (bool)GetValue(IsIdleModeProperty); }
        }

        /// <summary>
        /// Gets a value indicating whether the logon control is in the last stage where you can login insert supervisor username / password
        /// </summary>
        public bool IsSupervisorLogonRequired
        {
            get
            {
                return (bool)GetValue(IsSupervisorLogonRequiredProperty);
            }
            set
            {
                SetValue(IsSupervisorLogonRequiredProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the current username.
        /// </summary>
        public string Username
        {
            get
            {
                return (string)GetValue(UsernameProperty);
            }

            protected set
            {
                SetValue(UsernameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the supervisor username.
        /// </summary>
        public string SupervisorName
        {
            get
            {
                return (string)GetValue(SupervisorNameProperty);
            }
            set
            {
                SetValue(SupervisorNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the supervisor password.
        /// </summary>
        public SecureString SupervisorPassword { get; set; }

        /// <summary>
        /// Gets or sets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets or sets the known usernames where it's possible to connect.
        /// </summary>
        public IList<string> UsernameHistory
        {
            get { return (IList<string>)GetValue(UsernameHistoryProperty); }
            set { SetValue(UsernameHistoryProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether to use the user Windows credentials.
        /// </summary>
        public bool UseWindowsCredential
        {
            get
            {
                return (bool)GetValue(UseWindowsCredentialProperty);
            }

            protected set
            {
                SetValue(UseWindowsCredentialProperty, value);
            }
        }

        /// <summary>
        /// Gets a value whether the direcotry used to authenticate the logon is forced or not.
        /// </summary>
        public bool ForceLogonDirectory
        {
            // LoadPreferences fills it before it chooses where Directory comes from.
            get { return (bool)GetValue(ForceLogonDirectoryProperty); }
            protected set { SetValue(ForceLogonDirectoryProperty, value); }
        }

        /// <summary>
        /// gets the windows credentials availablity based on the registery value configured by registry editor.
        /// </summary>
        public WindowsCredentialsLogin WindowsCredentialsAvailaibility
        {
            get { return (WindowsCredentialsLogin)GetValue(WindowsCredentialsAvailaibilityProperty); }
            set { SetValue(WindowsCredentialsAvailaibilityProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the control is auto connecting or not.
        /// This property is used to tell the auto connect option was used when you login
        /// </summary>
        public bool AutoConnecting
        {
            // Setting this runs OnPropertyAutoConnectingCoerceValue first, so the stored value can
            // differ from the assigned one when remote configuration is active.
            get { return (bool)GetValue(AutoConnectingProperty); }
            set { SetValue(AutoConnectingProperty, value); }
        }

        /// <summary>
        /// Gets the currently logged windows username
        /// </summary>
        public string WindowsUsername => CredentialUtilities.CurrentUsername;

        /// <summary>
        /// Gets the proxy to connect to Directory and send queries.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Auto connect credentials, if we want the login form to auto connect to the same server of a previous connection.
        /// </summary>
        protected ILoginCredential AutoConnectCredentials => m_directoryConnection?.AutoConnect == true ? m_directoryConnection.UserCredential : null;

        /// <summary>
        /// The base control has no bar, so OnProxyLogonProgress skips all bar updates and only sets
        /// IsBuffered. Derived controls return their own bar to show queue progress.
        /// </summary>
        protected virtual System.Windows.Controls.ProgressBar ProgressBar => null;

        #endregion Public properties

        #region Events

        /// <summary>
        /// Occurs when the control should be hidden.
        /// </summary>
        public event EventHandler RequestHide;

        /// <summary>
        /// Occurs when the connection progress message changes
        /// </summary>
        public event EventHandler<string> ConnectionProgressMessageChanged;

        #endregion Events

        #region Public methods

        /// <summary>
        /// Initializes the user control.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="connectionInfo">The connection information.</param>
        /// <exception cref="ArgumentNullException">
        /// <para>workspace is a null reference.</para>
        /// </exception>
        public void Initialize(IWorkspace workspace, IDirectoryConnection connectionInfo)
        {
            // Only workspace is checked. A null connectionInfo is allowed and makes
            // LoadOverrideUserConnectionData return at once.
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }

            // Proxy must be assigned before SubscribeProxy, which reads Proxy to attach the
            // password-change callback.
            Workspace = workspace;
            Proxy = workspace.Proxy;

            m_directoryConnection = connectionInfo;
            // The proxy callback is attached once for each Initialize call. Calling Initialize
            // twice attaches it twice, because UnsubscribeProxy runs only in Dispose.
            SubscribeProxy();

            // Either service may be missing from the workspace. All later uses check for null.
            m_directoryService = Workspace.Services.Get<IDirectoryService>();
            m_inputDetectionService = Workspace.Services.Get<IInputDetectionService>();

            // Without a directory service there are no event subscriptions and no bindings, so
            // IsConnecting and IsIdleMode keep their default false.
            if (m_directoryService != null)
            {
                SubscribeDirectory();

                // A one-way binding copies the service's IsConnecting into this control whenever
                // the service raises a change for it, and that in turn runs
                // OnPropertyIsConnectingChanged.
                Binding bindingConnecting = new Binding();
                bindingConnecting.Source = m_directoryService;
                bindingConnecting.Path = new PropertyPath("IsConnecting");
                bindingConnecting.Mode = BindingMode.OneWay;
                SetBinding(IsConnectingProperty, bindingConnecting);

                var bindingExpressionConnecting = GetBindingExpression(IsConnectingProperty);

                // The idle-mode binding works the same way, so OnIsIdleModeChanged runs whenever
                // the service enters or leaves idle mode.
                Binding bindingIdleMode = new Binding();
                bindingIdleMode.Source = m_directoryService;
                bindingIdleMode.Path = new PropertyPath("IsIdleMode");
                bindingIdleMode.Mode = BindingMode.OneWay;
                SetBinding(IsIdleModeProperty, bindingIdleMode);

                var bindingExpressionIdleMode = GetBindingExpression(IsIdleModeProperty);
            }

            //NOTE: Perform OnConnecting(), to set IsConnecting align with the m_directoryService's connecting status
            if (IsConnecting)
            {
                // The binding above already carries the service's current value, so a control
                // created during a logon in progress runs the OnConnecting hook to match.
                OnConnecting();
            }

            // If Loaded has already fired, OnLoaded ran while Workspace was still null and skipped
            // loading, so the same loading sequence runs here instead.
            if (IsLoaded)
            {
                // Preferences are loaded first so that the connection-specific data applied next
                // overrides them.
                LoadPreferences();
                LoadOverrideUserConnectionData(m_directoryConnection);
                SetFocus();
            }

            // Resets the status line to the idle text before the derived Initialize hook runs.
            LastEvent = TLanguage.GetString(5143);

            // The protected virtual overload is the last step, so derived controls see Workspace,
            // Proxy and the services already set.
            Initialize();
        }

        /// <summary>
        /// Cleanup the logon password if necessary
        /// </summary>
        public virtual void ClearPassword()
        {
        }

        /// <summary>
        /// Attempts to connect with the current username, password and directory.
        /// </summary>
        public bool Connect()
        {
            // Stays false when there is no directory service, so Connect returns false without
            // trying anything.
            bool connectionSucceeded = false;

            if (m_directoryService != null)
            {
                // The hook runs before the idle-mode check, so it fires for resume attempts as
                // well as for full logons.
                OnConnecting();

                // In idle mode the session is still open on the proxy, so the attempt is checked
                // against the stored credentials instead of starting a new logon.
                if (IsIdleMode && m_inputDetectionService != null)
                {
                    // Each cast leaves null for other credential types, and the idle-mode path
                    // handles only these two.
                    var loginCredentials = Proxy.Login.UserCredentials as LoginCredentials;
                    var integratedCredentials = Proxy.Login.UserCredentials as IntegratedCredentials;

                    if (loginCredentials != null)
                    {
                        // Compares the stored password with the Password entered in the control.
                        // Only a match resumes the session, hides the control and resumes input
                        // detection.
                        if (loginCredentials.Password.StringEquals(Password))
                        {
                            m_directoryService.ResumeFromIdleMode();
                            Hide();

                            m_inputDetectionService.ResumeFromIdle();
                            return true;
                        }
                    }
                    else if (integratedCredentials != null)
                    {
                        // Integrated (Windows) credentials resume without any password comparison.
                        m_directoryService.ResumeFromIdleMode();
                        Hide();

                        m_inputDetectionService.ResumeFromIdle();
                        return true;
                    }
                    // Reached when the password differs or the credential type is neither of the
                    // two above. The service handles the failure and Connect returns false without
                    // calling LogOn.
                    m_directoryService.HandleLogonFailFromIdleMode();

                    // Since in idle mode even if the pass is incorrect it still logins in without error, added this line to make it log the failure anyway.
                    LogEvent(TLanguage.GetString(674));
                    return false;
                }

                // These three settings are written before every LogOn, so the current
                // PreventConnectionToDifferentDirectories value and this control's callbacks apply
                // to the attempt.
                m_directoryService.Proxy.Login.PreventDirectoryRedirection = PreventConnectionToDifferentDirectories;
                // The callback opens SecureLogonConfirmationDlg on the UI thread and returns the
                // user's decision.
                m_directoryService.Proxy.Login.UntrustedCertificateValidationCallback = UntrustedCertificateValidationCallback;
                // The proxy invokes this when the directory issues a multi-factor challenge. The
                // dialog result becomes the response.
                m_directoryService.Proxy.Login.MultiFactorChallengeHandler = HandleMultiFactorChallenge;

                // The return value is what the service reports. Later progress, status, success
                // and failure arrive through the subscribed service events.
                connectionSucceeded = m_directoryService.LogOn(Username, Password, Directory, UseWindowsCredential, SupervisorName, SupervisorPassword);
            }

            return connectionSucceeded;
        }

        /// <summary>
        /// Attempts to hide the login control.
        /// </summary>
        public void Hide()
        {
            // Collapses the supervisor panel first so it is not left open the next time the
            // control is shown.
            ChangeSupervisorLogonPanelVisibility(false);
            SupervisorName = string.Empty;
            // The control does not hide itself. Whoever listens to RequestHide must remove or
            // collapse it, and with no subscriber nothing changes visibly.
            RequestHide?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Loads the user connection related data
        /// </summary>
        /// <param name="directoryConnection">directory connection object for the user</param>
        public virtual void LoadOverrideUserConnectionData(IDirectoryConnection directoryConnection)
        {
            // A null connection leaves every field unchanged. This is the usual state after a
            // successful logon, because OnProxyBeforeLoggedOn clears m_directoryConnection.
            if (directoryConnection == null)
            {
                return;
            }

            // Only a non-empty username is applied, so a credential without a username keeps the
            // value loaded from preferences.
            if (directoryConnection.UserCredential != null && !string.IsNullOrEmpty(directoryConnection.UserCredential.TryGetUsername()))
            {
                string username = directoryConnection.UserCredential.TryGetUsername();

                // The name is added only if missing, so the history gets no duplicates. Nothing is
                // added when history is disabled and UsernameHistory is null.
                if (UsernameHistory != null && !UsernameHistory.Contains(username))
                {
                    UsernameHistory.Add(username);
                }

                Username = username;
            }

            // Unlike the username, any non-null directory is applied, including an empty string,
            // and it replaces the directory chosen by LoadPreferences.
            var directory = directoryConnection.Directory;
            if (directory != null)
            {
                if (DirectoryHistory != null && !DirectoryHistory.Contains(directory))
                {
                    DirectoryHistory.Add(directory);
                }

                Directory = directory;
            }

            var loginCredentials = directoryConnection.UserCredential as LoginCredentials;
            // An empty password is skipped, so Password keeps whatever the derived control already
            // holds.
            if (loginCredentials != null && loginCredentials.Password.Length > 0)
            {
                Password = loginCredentials.Password;
            }

            // Always overwritten: a null or non-integrated credential sets it to false, replacing
            // the value read from preferences.
            UseWindowsCredential = directoryConnection.UserCredential is IntegratedCredentials;

            // The supervisor password is passed only for LoginCredentials. Any other credential
            // type passes null to SetSupervisorPassword.
            if (directoryConnection.SupervisorCredential != null)
            {
                SupervisorName = directoryConnection.SupervisorCredential.TryGetUsername();
                SetSupervisorPassword((directoryConnection.SupervisorCredential as LoginCredentials)?.Password);
            }

            // AutoConnect from the connection is applied only before the control has first become
            // visible, so re-showing the control does not start an automatic connection again.
            if (!m_hasAlreadyBecomeVisible)
            {
                AutoConnecting = directoryConnection.AutoConnect;
            }
        }

        /// <summary>
        /// Loads the user preferences.
        /// </summary>
        public void LoadPreferences()
        {
            // Throws NullReferenceException if Workspace is null. OnLoaded checks for that, and
            // Initialize sets Workspace before its own call.
            IOptionsExtension optionsLogin = Workspace.Options["Login"];

            if (optionsLogin != null)
            {
                // Replaces the history list with the list held in the options, so later additions
                // change that options list directly.
                if (EnableServersHistory) DirectoryHistory = (IList<string>)optionsLogin["DatastoreHistory"];
                if (EnableUsernamesHistory)
                {
                    // Stored names are expected to be encrypted. Each one is decrypted into a
                    // separate list used for display, and the stored list is repaired in place.
                    var encryptedUsernameHistory = (IList<string>)optionsLogin["UsernameHistory"];
                    var decryptedUsernameHistory = new List<string>();

                    // The index is decremented after a removal so the loop does not skip the item
                    // that moves into the removed slot.
                    for (int i = 0; i < encryptedUsernameHistory.Count; i++)
                    {
                        var encryptedUserName = encryptedUsernameHistory[i];
                        try
                        {
                            // For example, a history of three items where the second fails with
                            // CryptographicException ends as a stored list of two and a displayed
                            // list of two.
                            decryptedUsernameHistory.Add(DpapiEncryptor.Decrypt(encryptedUserName));
                        }
                        catch (FormatException)
                        {
                            //If it is already decrypted, it will throw a format exception
                            //We're updating the username history to reflect the new encrypted state
                            //During the next write of the option file
                            string encryptedString = DpapiEncryptor.Encrypt(encryptedUserName);
                            encryptedUsernameHistory[i] = encryptedString;
                            decryptedUsernameHistory.Add(encryptedUserName);
                        }
                        catch (CryptographicException)
                        {
                            //We encountered an error while decrypting the username history.
                            //We're removing the history item to prevent the app from crashing again.

                            encryptedUsernameHistory.RemoveAt(i--);
                        }
                    }
                    // Names that failed with CryptographicException are missing from both lists,
                    // and names that were stored as plain text appear in the displayed list as
                    // they were.
                    UsernameHistory = decryptedUsernameHistory;
                    if (UsernameHistory.Count > 0)
                    {
                        // The first history entry becomes the default username.
                        // LoadOverrideUserConnectionData can replace it afterwards.
                        Username = UsernameHistory[0];
                    }
                }

                // The option is cast directly to the enumeration, so its stored value must be a
                // WindowsCredentialsLogin.
                WindowsCredentialsAvailaibility = (WindowsCredentialsLogin)optionsLogin["UseWindowsCredentials"];
                if (WindowsCredentialsAvailaibility == WindowsCredentialsLogin.Always)
                {
                    UseWindowsCredential = true;
                }
                else
                {
                    // For any setting other than Always, the last saved choice is used.
                    // PersistPreferences writes that choice under "IsWindowsCredential".
                    UseWindowsCredential = (bool)optionsLogin["IsWindowsCredential"];
                }

                // When true, the user cannot choose from history: the configured default directory
                // is used even if history holds entries.
                ForceLogonDirectory = (bool)optionsLogin["RestrictConnectionParamsAccess"];

                if (ForceLogonDirectory)
                {
                    // The "as" cast yields null when the option is not a string, and Directory is
                    // then set to null.
                    Directory = optionsLogin["DefaultLogonDirectory"] as string;
                }
                else
                {
                    // The first entry is used as the default directory. With server history
                    // disabled, Directory keeps its current value.
                    if (EnableServersHistory && DirectoryHistory.Count > 0)
                    {
                        Directory = DirectoryHistory[0];
                    }
                }

                // Read last. Connect later copies the value into the proxy login before each
                // LogOn.
                PreventConnectionToDifferentDirectories = (bool)optionsLogin["PreventConnectionToDifferentDirectories"];
            }
        }

        /// <summary>
        /// Sets supervisor extension visibile.
        /// Helps on the last stage of login where supervisor username and password is required
        /// </summary>
        public virtual void SetStatusDetailsToVisible()
        {
        }

        /// <summary>
        /// Sets a new callback function for untrusted certificate validation
        /// </summary>
        public void SetUntrustedCertificateValidationCallback()
        {
            // Needs Initialize to have found a directory service, because m_directoryService is
            // used without a null check here.
            m_directoryService.Proxy.Login.UntrustedCertificateValidationCallback = UntrustedCertificateValidationCallback;
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Subscribes to the directory events.
        /// </summary>
        protected virtual void SubscribeDirectory()
        {
            // The handlers stay attached until UnsubscribeDirectory, which is called from Dispose.
            if (m_directoryService != null)
            {
                m_directoryService.BeforeLoggedOn += OnProxyBeforeLoggedOn;
                m_directoryService.LoggedOff += OnProxyLoggedOff;
                m_directoryService.LogonFailed += OnProxyLogonFailed;
                m_directoryService.LogonProgress += OnProxyLogonProgress;
                m_directoryService.LogonStatus += OnProxyLogonStatus;
            }
        }

        /// <summary>
        /// Unsubscribes from the directory events.
        /// </summary>
        protected virtual void UnsubscribeDirectory()
        {
            if (m_directoryService != null)
            {
                m_directoryService.BeforeLoggedOn -= OnProxyBeforeLoggedOn;
                m_directoryService.LoggedOff -= OnProxyLoggedOff;
                m_directoryService.LogonFailed -= OnProxyLogonFailed;
                m_directoryService.LogonProgress -= OnProxyLogonProgress;
                m_directoryService.LogonStatus -= OnProxyLogonStatus;
            }
        }

        /// <summary>
        /// Subscribes to the proxy events.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
            // A null Proxy means no password-change prompt can appear during logon.
            if (Proxy != null)
            {
                //Actual password change in login is triggered by the proxy,
                //That is why we are subscribing to proxy events Not directory which is the main use for password change.
                Proxy.Login.RequestUserChangePasswordCallback += OnProxyRequestUserChangePassword;
            }
        }

        /// <summary>
        /// Unsubscribes from the proxy events.
        /// </summary>
        protected virtual void UnsubscribeProxy()
        {
            // Must remove the same handler that SubscribeProxy added. It runs from Dispose.
            if (Proxy != null)
            {
                Proxy.Login.RequestUserChangePasswordCallback -= OnProxyRequestUserChangePassword;
            }
        }

        /// <summary>
        /// Called at the end of the public Initialize, after all wiring and any immediate
        /// preference loading.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        #endregion Protected methods

        #region Private methods

        private void AskForPasswordChange()
        {
            // The text from GetPasswordExpiryMessage depends on how far the expiry is from the end
            // of the local day. Only a Yes answer opens the change dialog.
            var result = WorkspaceMessageBox.Show(GetPasswordExpiryMessage(),
                                                  string.Empty,
                                                  TLanguage.GetString(305),
                                                  TLanguage.GetString(303),
                                                  EmoMessageBoxImage.Exclamation,
                                                  EmoMessageBoxInput.YesNo);

            // Runs after logon through Dispatcher.BeginInvoke from OnProxyBeforeLoggedOn, so the
            // workspace is already connected.
            if (result.Input == EmoMessageBoxInput.Yes)
            {
                using (ChangePasswordDlg passwordDlg = new ChangePasswordDlg())
                {
                    // The dialog is initialized against the workspace and shown modally. The using
                    // block disposes it once ShowDialog returns.
                    passwordDlg.AutoChangePassword = true;
                    passwordDlg.Initialize(Workspace);
                    passwordDlg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Cancels the logon currently in progress.
        /// </summary>
        protected void Cancel()
        {
            // The status text is reset and the logon state cleared before any service call, so
            // bindings show the idle state even if the cancel call throws.
            LastEvent = TLanguage.GetString(5143);

            // This also sets AutoConnecting to false, which the coerce callback can turn back to
            // true when not logged on and RemoteConfig is set.
            ResetLoginValues();

            // A logon in progress is cancelled and the control stays visible for another attempt.
            // Otherwise the control is dismissed.
            if (IsConnecting)
            {
                // Safe to call without a null check only because IsConnecting can be true only
                // through the binding to m_directoryService.
                m_directoryService.CancelLogOn();

                if (m_lastFocusedElement != null)
                {
                    m_lastFocusedElement.Focus();
                }
            }
            else
            {
                // Cancelling from idle mode logs the session off instead of resuming it, then
                // hides the control.
                if (IsIdleMode)
                {
                    m_directoryService.LogOff();
                }

                Hide();
            }

            // The derived hook runs last, after either branch has finished.
            OnCancelled();
        }

        /// <summary>
        /// Changes the visibility of the logon panel for the supervisor credentials.
        /// </summary>
        /// <param name="isVisible">Determines whether the panel visible or collapsed.</param>
        protected virtual void ChangeSupervisorLogonPanelVisibility(bool isVisible)
        {
            // The base class only sets the flag. Derived controls override this to show or
            // collapse their supervisor fields as well.
            IsSupervisorLogonRequired = isVisible;
        }

        /// <summary>
        /// Gets the timespan before the password of the logged-in user expires.
        /// </summary>
        /// <returns>The timespan before the password expires.</returns>
        private TimeSpan GetUserPasswordExpiryTimespan()
        {
            // Result rules: TimeSpan.MaxValue means no expiry applies, TimeSpan.MinValue means the
            // date arithmetic overflowed, and any other value is expiry time minus local now.
            TimeSpan passwordExpiringSoonNotificationLimit;

            try
            {
                // Without a time zone service the times cannot be localized, so the password is
                // treated as never expiring.
                var timeZoneService = Workspace.Services.Get<ITimeZoneService>();

                if (timeZoneService == null)
                {
                    return TimeSpan.MaxValue;
                }

                IBOUser user = Workspace.Proxy.EntityManager.CurrentUser;

                // A non-positive expiration period, counted in days, means the password never
                // expires.
                if (user.PasswordExpiration > 0)
                {
                    DateTime localePasswordModificationTime = timeZoneService.ConvertTimeToLocal(user.PasswordLastModified, user.EntityGuid);
                    // Rebuilding the DateTime from its parts drops fractions of a second, so both
                    // times subtracted below are whole seconds.
                    localePasswordModificationTime = new DateTime(localePasswordModificationTime.Year, localePasswordModificationTime.Month, localePasswordModificationTime.Day, localePasswordModificationTime.Hour, localePasswordModificationTime.Minute, localePasswordModificationTime.Second);

                    // For example, last changed at 09:00:00 local with a 30-day period gives an
                    // expiry 30 days later at 09:00:00.
                    DateTime futurePasswordExpirationTime = localePasswordModificationTime.AddDays(user.PasswordExpiration);

                    DateTime currentLocaleTime = timeZoneService.ConvertTimeToLocal(DateTime.UtcNow, user.EntityGuid);
                    currentLocaleTime = new DateTime(currentLocaleTime.Year, currentLocaleTime.Month, currentLocaleTime.Day, currentLocaleTime.Hour, currentLocaleTime.Minute, currentLocaleTime.Second);
                    // With that expiry and local now 29 days after the change at 15:00:00, the
                    // result is 18 hours. Past expiries give negative spans.
                    passwordExpiringSoonNotificationLimit = futurePasswordExpirationTime - currentLocaleTime;
                }
                else
                {
                    // Same sentinel as the missing-service case, and callers treat it as no
                    // expiry.
                    passwordExpiringSoonNotificationLimit = TimeSpan.MaxValue;
                }
            }
            catch (OverflowException)
            {
                // AddDays throws on dates beyond the DateTime range. That case maps to the
                // smallest span instead of propagating.
                passwordExpiringSoonNotificationLimit = TimeSpan.MinValue;
            }

            return passwordExpiringSoonNotificationLimit;
        }

        /// <summary>
        /// Returns password expiry message depending on number of days
        /// until the password of the logged-in user expires.
        /// </summary>
        /// <returns>The message of when the password expires.</returns>
        private string GetPasswordExpiryMessage()
        {
            // Uses the same localized, second-truncated calculation as
            // GetUserPasswordExpiryTimespan.
            TimeSpan exiringSoonNotificationLimit = GetUserPasswordExpiryTimespan();

            string returnText;
            var timeZoneService = Workspace.Services.Get<ITimeZoneService>();
            // The time zone service is used without a null check. GetUserPasswordExpiryTimespan,
            // by contrast, returns MaxValue when the service is missing.
            DateTime currentLocaleTime = timeZoneService.ConvertTimeToLocal(DateTime.UtcNow, Workspace.Proxy.CurrentUserGuid);
            // The end of the local day is taken as 23:59:59, not midnight.
            DateTime notificationEndOfDay = new DateTime(currentLocaleTime.Year, currentLocaleTime.Month, currentLocaleTime.Day, 23, 59, 59);
            // Seconds left in today. For example, at 20:00:00 this is 14399.
            int currentSecondsOfDay = (int)(notificationEndOfDay - currentLocaleTime).TotalSeconds;
            // Only the part of the span below one day is counted, from its hours, minutes and
            // seconds. For example, 1 day 5 hours gives 18000.
            int passwordExpireSeconds = (exiringSoonNotificationLimit.Hours * 3600) + (exiringSoonNotificationLimit.Minutes) * 60 + exiringSoonNotificationLimit.Seconds;
            // Comparing that remainder with the seconds left today tells whether expiry lands on a
            // later calendar day than the whole-day count suggests.
            if (exiringSoonNotificationLimit.Days == 0)
            {
                returnText = passwordExpireSeconds > currentSecondsOfDay ? TLanguage.GetString(7503) : TLanguage.GetString(7368);
            }
            else if (exiringSoonNotificationLimit.Days == 1)
            {
                // Example: 1 day 5 hours at 20:00:00 gives 18000 > 14399, so the remainder crosses
                // midnight and the formatted text receives 2.
                returnText = passwordExpireSeconds > currentSecondsOfDay ? string.Format(TLanguage.GetString(7210), 2) : TLanguage.GetString(7503);
            }
            else
            {
                // Example: 3 days 1 hour at 22:00:00 gives 3600, which is not greater than 7199,
                // so the formatted text receives 3. With 3 days 5 hours it would receive 4.
                returnText = passwordExpireSeconds > currentSecondsOfDay ? string.Format(TLanguage.GetString(7210), exiringSoonNotificationLimit.Days + 1) : string.Format(TLanguage.GetString(7210), exiringSoonNotificationLimit.Days);
            }

            return returnText;
        }

        /// <summary>
        /// Fires the <see cref="ConnectionProgressMessageChanged"/> event.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The message args.</param>
        protected void LogEvent(string format, params object[] args)
        {
            // Formatting is applied only when arguments are given, so a message with braces and no
            // arguments is kept exactly as is.
            var message = args != null && args.Length > 0 ? string.Format(format, args) : format;

            // Add the event to the list
            ConnectionEvents.Add(message);
            // LastEvent is set after the message is added to the list, so listeners of the change
            // event see the same text in both.
            LastEvent = message;

            // Subscribers receive the formatted message. They are invoked synchronously on the
            // calling thread before the list is trimmed.
            ConnectionProgressMessageChanged?.Invoke(this, LastEvent);

            // Trimming removes the oldest entries first. For example, a 101st message removes the
            // entry at index 0, leaving 100.
            while (ConnectionEvents.Count > EventThreshold)
            {
                ConnectionEvents.RemoveAt(0);
            }

            // The hook runs after the list is trimmed, so derived controls see the final
            // collection.
            OnLogEvent();
        }

        /// <summary>
        /// Handles the Cancelled event.
        /// </summary>
        protected virtual void OnCancelled()
        {
            //Nothing to do in base class
        }

        /// <summary>
        /// Called when a logon attempt starts.
        /// </summary>
        protected virtual void OnConnecting()
        {
            //Nothing to do in base class
        }

        /// <summary>
        /// Handles the DirectoryChanged event.
        /// </summary>
        protected virtual void OnDirectoryChanged()
        {
            //Nothing to do in base class
        }

        /// <summary>
        /// Handles the LogEvent event.
        /// </summary>
        protected virtual void OnLogEvent()
        {
            //Nothing to do in base class
        }

        /// <summary>
        /// Handles the IsBufferedChanged event.
        /// </summary>
        private void OnIsBufferedChanged()
        {
            // CanCancel depends on IsBuffered, so it is recomputed on each change.
            UpdateCancellationFlag();
        }

        /// <summary>
        /// Handles the IsConnectingChanged event.
        /// </summary>
        private void OnIsConnectingChanged()
        {
            // When a connection attempt ends, for either success or failure, the status line
            // returns to the idle text. Later events can replace it.
            if (!IsConnecting)
            {
                LastEvent = TLanguage.GetString(5143);
            }
        }

        /// <summary>
        /// Handles the IsLoggedOnChanged event.
        /// </summary>
        private void OnIsLoggedOnChanged()
        {
            UpdateCancellationFlag();
        }

        private bool OnAutoConnectingCoerceValue(bool newValue)
        {
            // The coercion needs Workspace, so it throws NullReferenceException if AutoConnecting
            // is set before Initialize.
            IConfigurationService configService = Workspace.Services.Get<IConfigurationService>();

            // While not logged on under remote configuration the value is forced to true. After
            // IsLoggedOn becomes true, the assigned value passes through unchanged.
            if (configService != null && IsLoggedOn == false && configService.RemoteConfig)
            {
                return true;
            }

            // Without a configuration service, or without RemoteConfig, the assigned value is
            // kept.
            return newValue;
        }

        /// <summary>
        /// Empty. The change callback forwards here, but nothing in the base class reacts to
        /// AutoConnecting changes.
        /// </summary>
        private void OnAutoConnectingChanged()
        {
        }

        /// <summary>
        /// The argument is the new IsIdleMode value taken from the change event.
        /// </summary>
        protected virtual void OnIsIdleModeChanged(bool isIdle)
        {
        }

        /// <summary>
        /// Runs on every Username change, including those made while loading preferences and
        /// connection data.
        /// </summary>
        protected virtual void OnUsernameChanged()
        {
        }

        /// <summary>
        /// Persists the user preferences.
        /// </summary>
        protected void PersistPreferences()
        {
            // Under remote configuration the local options are left untouched.
            IConfigurationService configService = Workspace.Services.Get<IConfigurationService>();

            // Returning early here also skips writing the Windows-credential choice, so
            // LoadPreferences keeps reading the previously saved value.
            if (configService != null && configService.RemoteConfig)
                return;

            IOptionsExtension optionsLogin = Workspace.Options["Login"];

            if (optionsLogin != null)
            {
                // Writes to the in-memory options. The history lists are not written here.
                optionsLogin["CurrentDatastore"] = Directory;
                optionsLogin["CurrentUsername"] = Username;
                optionsLogin["IsWindowsCredential"] = UseWindowsCredential;
            }
        }

        /// <summary>
        /// Sets the login panel values to their default state.
        /// </summary>
        private void ResetLoginValues()
        {
            // Each of these setters triggers its own callback: IsLoggedOn and IsBuffered recompute
            // CanCancel, and AutoConnecting goes through coercion.
            IsLoggedOn = false;
            IsBuffered = false;
            // Clearing it makes the next progress event size the bar again from the new queue
            // length.
            m_queueLength = null;
            AutoConnecting = false;
        }

        /// <summary>
        /// Set the focus on the appropriate control.
        /// </summary>
        protected virtual void SetFocus()
        {
        }

        /// <summary>
        /// Applies the supervisor password to all the required controls
        /// </summary>
        /// <param name="password">The supervisor password.</param>
        protected virtual void SetSupervisorPassword(SecureString password)
        {
        }

        /// <summary>
        /// Updates the value of CanCancel dependency property.
        /// </summary>
        private void UpdateCancellationFlag()
        {
            // Cancel stays available while queued or connecting, and when not logged on. Example:
            // logged on, not buffered, not connecting gives false.
            CanCancel = IsBuffered || IsConnecting || !IsLoggedOn;
        }

        /// <summary>
        /// Each static change callback casts the sender and forwards to an instance method, which
        /// does nothing if the sender is another type.
        /// </summary>
        private static void OnPropertyDirectoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                control.OnDirectoryChanged();
            }
        }

        private static void OnPropertyIsBufferedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                control.OnIsBufferedChanged();
            }
        }

        private static void OnPropertyIsConnectingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                control.OnIsConnectingChanged();
            }
        }

        private static void OnPropertyIsLoggedOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                control.OnIsLoggedOnChanged();
            }
        }

        /// <summary>
        /// WPF calls this before storing any assigned AutoConnecting value.
        /// </summary>
        private static object OnPropertyAutoConnectingCoerceValue(DependencyObject d, object baseValue)
        {
            LogonControlBase control = d as LogonControlBase;

            // Non-bool values, or a sender of another type, are returned unchanged.
            if (control != null && baseValue is bool)
            {
                return control.OnAutoConnectingCoerceValue((bool)baseValue);
            }

            return baseValue;
        }

        private static void OnPropertyAutoConnectingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                control.OnAutoConnectingChanged();
            }
        }

        private static void OnPropertyIsIdleModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                // The new value is unboxed from the event so the hook does not need to read
                // IsIdleMode again.
                control.OnIsIdleModeChanged((bool)e.NewValue);
            }
        }

        private static void OnPropertyUsernameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogonControlBase control = d as LogonControlBase;

            if (control != null)
            {
                control.OnUsernameChanged();
            }
        }

        /// <summary>
        /// Handles the LoggedOff event of the m_directoryService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LoggedOffEventArgs"/> instance containing the event data.</param>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // A logoff during an attempt is logged before the list is cleared below, so that entry
            // is also removed at once. Its only lasting effect is the
            // ConnectionProgressMessageChanged notification.
            if (IsConnecting)
            {
                LogEvent(TLanguage.GetString(214));
            }

            // The history of connection messages is discarded on logoff, so the next logon starts
            // with an empty list.
            LastEvent = TLanguage.GetString(5143);
            ConnectionEvents.Clear();

            ResetLoginValues();
        }

        /// <summary>
        /// Handles the BeforeLoggedOn event of the m_directoryService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LoggedOnEventArgs"/> instance containing the event data.</param>
        private void OnProxyBeforeLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // The domain login information held by the control is handed to the service before any
            // other logon handling.
            m_directoryService.SetCurrentDomainLoginInfo(m_domainInfo);

            // IsLoggedOn is set before AutoConnecting, so the coerce callback sees a logged-on
            // control and lets the false value through even under remote configuration.
            IsLoggedOn = true;
            AutoConnecting = false;
            // Dropping the connection makes later LoadOverrideUserConnectionData calls do nothing
            // and makes AutoConnectCredentials return null.
            m_directoryConnection = null;
            // Clears the entered password. In the base class the Password setter does nothing, so
            // only overriding controls actually clear it.
            Password = null;

            // The format receives the server reported by the logon event.
            LogEvent(TLanguage.GetString(212), e.Server);

            // MaxValue from GetTimespanBeforePasswordExpires is treated as a password that does
            // not expire, and such a password skips the expiry prompt.
            IBOUser currentUser = Proxy.EntityManager.CurrentUser;
            if (currentUser != null && currentUser.GetTimespanBeforePasswordExpires() != TimeSpan.MaxValue)
            {
                IBOSystemConfiguration systemConfig = null;
                // Seven days is used when there is no Proxy. Otherwise the system configuration's
                // PasswordExpiryNotificationPeriod replaces it.
                int expiryNotificationPeriod = 7;
                if (Proxy != null)
                {
                    systemConfig = Proxy.EntityManager.SystemConfiguration;
                    expiryNotificationPeriod = systemConfig.PasswordExpiryNotificationPeriod;
                }

                var timeSpan = currentUser.GetTimespanBeforePasswordExpires();
                // Prompts only for a span from 0 up to one day less than the period, and only for
                // users allowed to change their own password. Example: period 7 with 6 days left
                // prompts, and 7 days left does not.
                if (timeSpan.Days >= 0 && timeSpan.Days < expiryNotificationPeriod && currentUser.IsGranted(Lantedor.Synergis.Common.Enumerations.Privilege.ChangeOwnPassword))
                {
                    // The control is hidden first, and the prompt is queued on the Dispatcher so
                    // it runs after this event handler returns.
                    Hide();
                    Action askForPasswordChange = () =>
                                                  {
                                                      AskForPasswordChange();
                                                  };
                    Dispatcher.BeginInvoke(askForPasswordChange);
                }
            }

            // A failed license check does not stop the logon. The error text is queued on the
            // Dispatcher and shown after this handler.
            if (!e.LicenseIsValid())
            {
                Action showMessage = () =>
                                     {
                                         var message = EnumToTextConverter.ConvertEnumToText(e.LicenseValidationResult, false);
                                         WorkspaceMessageBox.Show(message, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
                                     };

                // BeginInvoke keeps the message box from blocking this handler while the rest of
                // the logon finishes.
                Dispatcher.BeginInvoke(showMessage);
            }

            // Hides a still-visible control. In the expiry-prompt case Hide was already called
            // above, and RequestHide is raised again.
            if (IsVisible)
            {
                Hide();
            }
        }

        /// <summary>
        /// Handles the LogonFailed event of the m_directoryService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LogonFailedEventArgs"/> instance containing the event data.</param>
        protected void OnProxyLogonFailed(object sender, LogonFailedEventArgs e)
        {
            // IsLoggedOn is set before AutoConnecting, so under remote configuration the coerce
            // callback keeps AutoConnecting true after a failure.
            IsLoggedOn = false;
            AutoConnecting = false;
            m_queueLength = null;

            // An empty argument array makes LogEvent log the message unformatted. Only
            // TooManyRequests replaces it.
            object[] parameters = new object[] { };
            // The translated text for the failure code is the default message, and some cases
            // below replace it.
            string message = TLanguage.GetString(TranslateEnumeration(e.Code));

            switch (e.Code)
            {
                // Some codes also show a modal warning. That runs synchronously here, before the
                // failure is logged.
                case LogonResult.UserInactivated:
                    EmoMessageBox.Show(TLanguage.GetString(3936), string.Empty, TLanguage.GetString(25), string.Empty, EmoMessageBoxImage.Warning, EmoMessageBoxInput.Ok);
                    break;

                case LogonResult.UntrustedCertificate:
                    EmoMessageBox.Show(TLanguage.GetString(7207), string.Empty, TLanguage.GetString(25), string.Empty, EmoMessageBoxImage.Warning, EmoMessageBoxInput.Ok);
                    break;

                // All three supervisor-related codes open the supervisor panel so those
                // credentials can be entered before the next Connect.
                case LogonResult.InvalidSupervisorCredentials:
                case LogonResult.SupervisorPasswordExpired:
                case LogonResult.NoCurrentSupervisorPassword:
                    ChangeSupervisorLogonPanelVisibility(true);
                    break;

                case LogonResult.InvalidLicense:
                    // For InvalidLicense the warning is shown only when the event also reports the
                    // license as invalid.
                    if (!e.IsLicenseValid)
                    {
                        EmoMessageBox.Show(TLanguage.GetString(7531), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Warning);
                    }
                    break;

                // The control stays up and focus returns to the last focused input.
                case LogonResult.PrivilegeNecessaryToLogOnNotGranted:
                    if (m_lastFocusedElement != null)
                    {
                        m_lastFocusedElement.Focus();
                    }
                    break;

                // The retry delay decides both the text and its unit, so the logged message tells
                // the user how long to wait.
                case LogonResult.TooManyRequests:

                    // The delay is compared in seconds with a two-minute threshold.
                    if (e.SuggestedRetryDelay.TotalSeconds > TimeSpan.FromMinutes(2).TotalSeconds)
                    {
                        // Delays above two minutes are shown in whole minutes by integer division.
                        // Example: 300 seconds gives 5, and 330 seconds also gives 5.
                        parameters = new object[] { (int)e.SuggestedRetryDelay.TotalSeconds / 60 };
                        message = TLanguage.GetString(15446);
                    }
                    else
                    {
                        // Delays of two minutes or less are shown in whole seconds. Example: 90.7
                        // seconds gives 90, and exactly 120 seconds stays in seconds.
                        parameters = new object[] { (int)e.SuggestedRetryDelay.TotalSeconds };
                        message = TLanguage.GetString(15445);
                    }

                    break;
            }

            // Do not display error prefix for reasons that don't require correction
            if (IsErroneous(e.Code))
            {
                // The prefix goes in front of the message before formatting, so the retry-delay
                // argument still fills the message's placeholder.
                message = $"{TLanguage.GetString(1307)}: {message}";
            }

            // All failure codes end up in the connection events, including those that also showed
            // a message box above.
            LogEvent(message, parameters);
        }

        /// <summary>
        /// Handles the LogonProgress event of the m_directoryService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LogonProgressEventArgs"/> instance containing the event data.</param>
        private void OnProxyLogonProgress(object sender, LogonProgressEventArgs e)
        {
            // Both counts come from the event. A position of 1 is treated as not buffered.
            int queuePos = e.YourCurrentPositionInQueue;
            int queueLength = e.CurrentTotalRequestsCount;

            // Position 1 means being served now. Any higher position marks the logon as queued.
            bool isBuffered = queuePos > 1;

            var bar = ProgressBar;

            if (bar != null)
            {
                // The bar is sized once for each queue: on the first event after a reset, or when
                // Server changes to a non-empty value different from the last one, ignoring case.
                if (!m_queueLength.HasValue || (!string.IsNullOrEmpty(Server) && !Server.Equals(m_previousServer, StringComparison.CurrentCultureIgnoreCase)))
                {
                    m_previousServer = Server;
                    BufferedConnectionText = string.Format(TLanguage.GetString(3937), Server);
                    m_queueLength = queueLength;
                    // The first queue length seen becomes the fixed scale. Later events move only
                    // the value, even if the queue grows.
                    bar.Maximum = queueLength;
                }

                // Progress counts up as the position falls. Example: Maximum 10 and position 4
                // give 6.
                int progress = (int)bar.Maximum - queuePos;
                // The result is clamped to the bar's range, so a position larger than Maximum
                // shows the minimum rather than a negative value.
                progress = Math.Max((int)bar.Minimum, progress);
                progress = Math.Min((int)bar.Maximum, progress);

                // The tooltip shows the same clamped progress against Maximum, for example 6 and
                // 10.
                bar.Value = progress;
                bar.ToolTip = string.Format(TLanguage.GetString(3940), progress, bar.Maximum);
            }

            // Set even when there is no progress bar. It updates CanCancel through the property
            // callback.
            IsBuffered = isBuffered;
        }

        /// <summary>
        /// Handles the LogonStatus event of the m_directoryService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LogonStatusEventArgs"/> instance containing the event data.</param>
        private void OnProxyLogonStatus(object sender, LogonStatusEventArgs e)
        {
            // Server is updated for every status code before it is used below and by later
            // progress events.
            Server = e.Server;

            // The translated code is the default log text. The BadIPAddress branch appends the
            // address to it.
            string message = TLanguage.GetString(TranslateEnumeration(e.Code));

            // Busy is the branch in this handler that marks the control logged on: it clears the
            // queue scale and the status line and saves preferences.
            if (e.Code == LogonResult.Busy)
            {
                IsLoggedOn = true;
                m_queueLength = null;
                LastEvent = null;

                // The current directory, username and Windows-credential choice are saved at this
                // point, unless remote configuration is active.
                PersistPreferences();

                // The option is read again and pushed to the proxy login, so redirection rules for
                // the rest of the session follow the current setting.
                PreventConnectionToDifferentDirectories = (bool)Workspace.Options["Login"]["PreventConnectionToDifferentDirectories"];
                m_directoryService.Proxy.Login.PreventDirectoryRedirection = PreventConnectionToDifferentDirectories;
            }
            else if (e.Code == LogonResult.BadIPAddress)
            {
                // Any port other than 5500 is appended through EndPointHelper together with the
                // server. Port 5500 appends the server name alone.
                if (e.Port != 5500)
                {
                    message += EndPointHelper.BuildStandardString(e.Server, e.Port);
                }
                else
                {
                    message += e.Server;
                }
            }
            else
            {
                // Every other code clears the logged-on state. Under remote configuration the
                // coerce callback still keeps AutoConnecting true.
                IsLoggedOn = false;
                AutoConnecting = false;
            }

            // These two codes get their logged text from OnProxyLogonFailed, which formats the
            // retry delay for TooManyRequests.
            if (e.Code != LogonResult.TooManyRequests && e.Code != LogonResult.PrivilegeNecessaryToLogOnNotGranted)
            {
                LogEvent(message);
            }
        }

        /// <summary>
        /// The proxy may call this from a background thread. The dialog must be created on the
        /// control's UI thread.
        /// </summary>
        private async Task<MultiFactorResponse> HandleMultiFactorChallenge(MultiFactorChallenge challenge, CancellationToken ct)
        {
            // Execution continues on the control's Dispatcher from here, so the modal dialog below
            // runs on the UI thread.
            await TaskEx.SwitchToThread(Dispatcher);

            // Force the dialog to close when cancelled
            void OnCancelled(object state)
            {
                // The cancellation callback may run on another thread, so closing goes through the
                // dialog's own Dispatcher.
                var dlg = (System.Windows.Window)state;
                dlg.Dispatcher.BeginInvoke((Action)dlg.Close);
            }

            using var dlg = new MultiFactorChallengeDlg(challenge);
            // The registration is disposed when the method returns, so a cancellation that arrives
            // after the dialog closes does nothing.
            using var ctReg = ct.Register(OnCancelled, dlg);
            // Owning the dialog with the active monitor's window keeps it above that window.
            dlg.Owner = Workspace.ActiveMonitor.Window;
            dlg.ShowDialog();
            // The result is whatever the dialog recorded, including when it was closed by
            // cancellation.
            return dlg.Result;
        }

        /// <summary>
        /// Asynchronous callback that handles untrusted certificate validation
        /// </summary>
        protected virtual async Task<bool> UntrustedCertificateValidationCallback(UntrustedCertificateValidationInfo certInfo)
        {
            // Runs on the UI thread for the same reason as the multi-factor handler. Derived
            // controls can replace this handler.
            await TaskEx.SwitchToThread(Dispatcher);

            // Force the dialog to close when cancelled
            void OnCancelled(object state)
            {
                var dlg = (SecureLogonConfirmationDlg)state;
                dlg.Dispatcher.BeginInvoke((Action)dlg.Close);
            }

            using var dlg = new SecureLogonConfirmationDlg(Workspace, certInfo);
            // Uses the token carried in the validation info, so the proxy can abort the prompt and
            // close the dialog.
            using var ctReg = certInfo.ValidationCancellationToken.Register(OnCancelled, dlg);
            dlg.Owner = Workspace.ActiveMonitor.Window;
            dlg.ShowDialog();
            // The dialog's result tells the proxy whether to accept the untrusted certificate.
            return dlg.Result;
        }

        /// <summary>
        /// Handles the RequestUserChangePassword event of the proxy control.
        /// </summary>
        private async Task<SecureString> OnProxyRequestUserChangePassword(PasswordComplexitySettings passwordComplexitySettings)
        {
            // Here we don't use WorkspaceMessageBox to display the message, since we are not connected to the server at this time
            // and therefore other process like satellite options are not available during the logon at this time

            await TaskEx.SwitchToThread(Dispatcher);
            // Disposed when the method returns, after ShowDialog has finished.
            using var passwordDlg = new OfflineChangePasswordDlg();
            passwordDlg.Owner = Workspace.ActiveMonitor.Window;
            // The dialog receives the server's complexity rules and the password currently
            // entered, which is null unless a derived control overrides Password.
            passwordDlg.Initialize(passwordComplexitySettings, Password);
            // Only an explicit true result counts. A cancelled or closed dialog returns null to
            // the proxy.
            if (passwordDlg.ShowDialog() == true)
            {
                Password = passwordDlg.Password;
                return passwordDlg.Password;
            }
            // Null tells the proxy that no new password was chosen.
            return null;
        }

        #endregion Private methods

        /// <summary>
        /// Loaded can fire before Initialize. In that case Workspace is still null and Initialize
        /// does the loading itself when it sees IsLoaded.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Workspace != null)
            {
                // Preferences first, then connection data, so values from the supplied connection
                // win.
                LoadPreferences();
                // Focus is set after the fields are filled, so a derived control can choose the
                // first empty field.
                LoadOverrideUserConnectionData(m_directoryConnection);
                SetFocus();
            }
        }

        /// <summary>
        /// Reloads fields each time the control is shown again, so a re-shown logon starts from
        /// saved and supplied values.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Visibility changes in idle mode are ignored, so the idle resume prompt keeps its
            // current username and directory.
            if (IsVisible && !IsIdleMode)
            {
                // The first show is skipped because OnLoaded or Initialize has already loaded the
                // same data.
                if (m_hasAlreadyBecomeVisible)
                {
                    LoadPreferences();
                    LoadOverrideUserConnectionData(m_directoryConnection);
                }
                // After this, LoadOverrideUserConnectionData no longer copies the connection's
                // AutoConnect flag into AutoConnecting.
                m_hasAlreadyBecomeVisible = true;
            }
        }

        #region Dispose

        /// <summary>
        /// Releases the event subscriptions. The control keeps its handlers on the directory
        /// service and proxy until this is called.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer calls Dispose(false), which does nothing, so it is suppressed once
            // managed cleanup is done.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs only on an explicit dispose and only once. Repeated calls skip it
            // because of m_disposed.
            if (disposing && !m_disposed)
            {
                Loaded -= OnLoaded;
                IsVisibleChanged -= OnIsVisibleChanged;
                UnsubscribeProxy();
                UnsubscribeDirectory();
                m_passwordChangeEvent.Close();
                m_passwordChangeEvent.Dispose();
                // Set last, after all unsubscribes and the event disposal.
                m_disposed = true;
            }
        }

        /// <summary>
        /// Passes false, so no event handlers are removed from the finalizer thread.
        /// </summary>
        ~LogonControlBase()
        {
            Dispose(false);
        }

        #endregion Dispose
    }
}
