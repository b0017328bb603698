/*
 * Runs browser-based sign-in against a directory inside an embedded Chrome browser. Callers first
 * call Initialize, then SetDirectoryInfoAsync and SetAuthenticationServerInfo; each of those two
 * sets its own async reset event. When the control becomes visible, one authentication run starts
 * and waits for both events. The run then loops: it prepares the browser, clears cookies, and
 * awaits the login environment's AuthenticateAsync. Success goes to AuthSucceededHandler, and
 * failure goes to AuthFailedHandler through OnPassiveAuthError. All work in a run shares one
 * CancellationTokenSource, which PerformCancellationAsync cancels and replaces when the control is
 * hidden, when Back is clicked, or when a directory status other than IsConnecting arrives.
 * Browser request events update the progress text and may prefill the username.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Network;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Security.Authentication;
using Lantedor.Platform.Security.Authentication.Passive;
using Lantedor.Platform.Security.Utilities;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls.WebBrowsers.Chrome;
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Interaction logic for PassiveAuthLogonControl.xaml
    /// </summary>
    public sealed partial class PassiveAuthLogonControl : UserControl, IDisposable
    {
        #region Properties
        /// <summary>
        /// The values CurrentState takes: Loading while the browser is prepared, Browser once the
        /// sign-in page has loaded, Connection while AuthSucceededHandler runs, Error after a
        /// failure, and Unknown at start, after cancellation and after a success or canceled logon.
        /// </summary>
        public enum State
        {
            Loading,
            Browser,
            Connection,
            Error,
            Unknown
        }
        public static readonly DependencyProperty CurrentStateProperty = DependencyProperty.Register("CurrentState", typeof(State), typeof(PassiveAuthLogonControl), new UIPropertyMetadata(State.Unknown));
        public State CurrentState
        {
            get { return (State)GetValue(CurrentStateProperty); }
            set { SetValue(CurrentStateProperty, value); }
        }

        /// <summary>
        /// Keeps "localhost" until SetDirectoryInfoAsync receives a non-null normalized endpoint
        /// and takes the host from it.
        /// </summary>
        public static readonly DependencyProperty DirectoryHostNameProperty = DependencyProperty.Register("DirectoryHostName", typeof(string), typeof(PassiveAuthLogonControl), new UIPropertyMetadata("localhost"));
        public string DirectoryHostName
        {
            get { return (string)GetValue(DirectoryHostNameProperty); }
            private set { SetValue(DirectoryHostNameProperty, value); }
        }
        /// <summary>
        /// Both ports are set only by SetDirectoryInfoAsync and are passed to ConfigureForDirectory
        /// at the start of each authentication attempt.
        /// </summary>
        private int DirectoryPort { get; set; }
        private int DirectoryHttpsPort { get; set; }

        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata());
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }
        public static readonly DependencyProperty TargetDirectoryProperty = DependencyProperty.Register("TargetDirectory", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata());
        public string TargetDirectory
        {
            get { return (string)GetValue(TargetDirectoryProperty); }
            private set { SetValue(TargetDirectoryProperty, value); }
        }

        public static readonly DependencyProperty ShowOtherLogonMethodButtonProperty = DependencyProperty.Register("ShowOtherLogonMethodButton", typeof(bool), typeof(PassiveAuthLogonControl), new PropertyMetadata(true));
        public bool ShowOtherLogonMethodButton
        {
            get { return (bool)GetValue(ShowOtherLogonMethodButtonProperty); }
            set { SetValue(ShowOtherLogonMethodButtonProperty, value); }
        }

        public static readonly DependencyProperty CurrentProgressTextProperty = DependencyProperty.Register("CurrentProgressText", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata(""));
        public string CurrentProgressText
        {
            get { return (string)GetValue(CurrentProgressTextProperty); }
            private set { SetValue(CurrentProgressTextProperty, value); }
        }
        public static readonly DependencyProperty ConnectingToTextProperty = DependencyProperty.Register("ConnectingToText", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata(""));
        public string ConnectingToText
        {
            get { return (string)GetValue(ConnectingToTextProperty); }
            private set { SetValue(ConnectingToTextProperty, value); }
        }
        /// <summary>
        /// SetAuthenticationServerInfo replaces this and disposes the previous one. While it is
        /// null, an authentication run ends in the Error state.
        /// </summary>
        public ILoginEnvironment PassiveAuthClient { get; private set; } = null;

        public static readonly DependencyProperty ShowTargetAuthorityProperty = DependencyProperty.Register("ShowTargetAuthority", typeof(bool), typeof(PassiveAuthLogonControl), new PropertyMetadata(true));
        public bool ShowTargetAuthority
        {
            get { return (bool)GetValue(ShowTargetAuthorityProperty); }
            set { SetValue(ShowTargetAuthorityProperty, value); }
        }

        /// <summary>
        /// When this is not blank, it is typed into the sign-in page after each request that
        /// finishes with 200 OK.
        /// </summary>
        public string DefaultUsername { get; set; }
        #endregion

        #region Methods

        #region public
        /// <summary>
        /// Raised on every PerformCancellationAsync call, before the running authentication is
        /// awaited.
        /// </summary>
        public event EventHandler<EventArgs> Canceled;

        private string m_directoryEndpoint;
        private X509Certificate2 m_directoryCert;
        /// <summary>
        /// Authentication waits until both events are set: SetDirectoryInfoAsync sets this one
        /// (only for a non-null endpoint), and SetAuthenticationServerInfo sets m_domainChanged.
        /// Neither is reset here, so after both have been set once, later runs do not wait.
        /// </summary>
        private readonly AsyncManualResetEvent m_directoryChanged = new AsyncManualResetEvent();
        private readonly AsyncManualResetEvent m_domainChanged = new AsyncManualResetEvent();
        /// <summary>
        /// Shared by every awaited step of the current run. PerformCancellationAsync cancels it and
        /// swaps in a fresh one, so a restarted loop iteration reads the new token.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        private readonly ILogger m_logger;
        public delegate Task<LogonResult> AuthSucceededDelegate(PassiveAuthSignInResult resultDetails, CancellationToken ct);
        /// <summary>
        /// The default reports Failed, so a successful web sign-in without a handler ends in the
        /// Error state.
        /// </summary>
        public AuthSucceededDelegate AuthSucceededHandler { get; set; } = (a, b) => Task.FromResult(LogonResult.Failed);

        public delegate Task AuthFailedDelegate(PassiveAuthSignInResult resultDetails, CancellationToken ct);
        public AuthFailedDelegate AuthFailedHandler { get; set; } = (a, b) => Task.CompletedTask;

        public PassiveAuthLogonControl()
        {
            InitializeComponent();
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Releases the login environment, logger and token source. It then detaches the browser
        /// event handlers before disposing the browser.
        /// </summary>
        public void Dispose()
        {
            PassiveAuthClient?.Dispose();
            m_logger.Dispose();
            m_cancellationTokenSource?.Dispose();

            ChromeWebBrowser browser = m_browser;
            if (browser != null)
            {
                browser.RequestStarted -= OnRequestStarted;
                browser.UntrustedCertificate -= OnUntrustedCertificate;
                browser.RequestFinished -= OnRequestFinished;
                browser.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        private bool m_isMainLogonDlg;
        private IWorkspace Workspace;
        private IDirectoryService m_directoryService;
        /// <summary>
        /// Must run before authentication starts, because PerformPassiveAuthenticationCore throws
        /// while m_directoryService is null. The cast throws if the workspace is not also a
        /// Lantedor.Workspace.IWorkspace. isMainLogonDialog decides whether the outcome is written
        /// to the workspace's Login options.
        /// </summary>
        public void Initialize(IWorkspace workspace, bool isMainLogonDialog)
        {
            Workspace = workspace;
            m_directoryService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<IDirectoryService>();

            CurrentProgressText = PassiveAuthClient?.ToString() ?? string.Empty;
            m_isMainLogonDlg = isMainLogonDialog;
        }

        /// <summary>
        /// Unpacks the capabilities and uses the default HTTPS port of 443. DirectoryCertificate
        /// must be non-null, because its Certificate is read directly.
        /// </summary>
        public Task SetDirectoryInfoAsync(DirectoryCapabilities caps)
        {
            return SetDirectoryInfoAsync(caps.DirectoryEndpoint,
                caps.DirectoryCertificate.Certificate,
                caps.SupportsImplicitAuthentication,
                caps.Status);
        }

        /// <summary>
        /// Normalizes the endpoint with 5500 as the default port, then splits it into host and
        /// port. If the split yields port 0, DirectoryPort becomes 5500. A null normalized endpoint
        /// leaves the host, the ports and the directory event unchanged.
        /// </summary>
        public async Task SetDirectoryInfoAsync(string directoryEndpoint,
            X509Certificate2 directoryCert,
            bool supportsPassive,
            DirectoryConnectionStatus status = DirectoryConnectionStatus.Ok,
            int directoryHttpsPort = 443)
        {
            m_directoryEndpoint = Lantedor.Sentinel.Common.Config.Define.GlobalDefinitions.NormalizeDirectoryEndpoint(directoryEndpoint, 5500);
            m_directoryCert = directoryCert;
            DirectoryHttpsPort = directoryHttpsPort;

            if (m_directoryEndpoint != null)
            {
                EndPointHelper.SplitAddress(m_directoryEndpoint, out var hostName, out var port);
                if (port == 0)
                {
                    port = 5500;
                }
                ConnectingToText = String.Format(TLanguage.GetString(14444), hostName);
                DirectoryHostName = hostName;
                DirectoryPort = port;
                m_directoryChanged.Set();
            }

            // Starts the browser engine initialization only when passive sign-in is supported and
            // the engine is not ready yet. InitializeBrowser awaits this task before it creates a
            // browser.
            if (supportsPassive && !WebBrowserEngine.IsInitialized)
            {
                m_browserEngineInitialization = WebBrowserEngine.InitializeAsync(WebBrowserEngineSettings.GetIncognitoModeSettings(Lantedor.Synergis.Common.Config.Define.Product.LocalApplicationData));
            }

            // Any status except IsConnecting cancels the current run. If the control is still
            // visible, the loop restarts with the new token.
            if (status != DirectoryConnectionStatus.IsConnecting)
            {
                await PerformCancellationAsync();
            }
        }

        /// <summary>
        /// A null argument clears the client but still sets m_domainChanged. A waiting run
        /// therefore proceeds and ends in Error instead of blocking.
        /// </summary>
        public void SetAuthenticationServerInfo(PassiveAuthInfo uri)
        {
            PassiveAuthClient?.Dispose();

            if (uri == null)
            {
                PassiveAuthClient = null;
            }
            else
            {
                PassiveAuthClient = PassiveAuthEnvironmentFactory
                    .CreateEnvironment(uri, InteractiveLoginType.WebAuthentication);

                PassiveAuthClient.SetApplicationType(m_directoryService.Proxy.ApplicationType);
            }

            m_domainChanged.Set();
        }

        #endregion

        private ChromeWebBrowser m_browser;
        private Task m_authenticationTask;
        /// <summary>
        /// Starts as a completed task, so InitializeBrowser does not wait when no engine
        /// initialization was requested.
        /// </summary>
        private Task m_browserEngineInitialization = Task.CompletedTask;

        private async void OnButtonBackClick(object sender, RoutedEventArgs e)
        {
            await PerformCancellationAsync();
        }

        /// <summary>
        /// Showing the control starts authentication, and hiding it cancels the run. Because the
        /// loop also requires IsVisible, a hidden control does not restart.
        /// </summary>
        private async void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                PerformPassiveAuthentication();
            }
            else
            {
                await PerformCancellationAsync();
            }
        }

        /// <summary>
        /// Moves to the UI thread. The Browser state is shown only when the loaded URI equals the
        /// client's string form, ignoring case.
        /// </summary>
        private async void OnPageLoaded(object sender, EventArgs<Uri> e)
        {
            await Dispatcher.SwitchToThread();
            if (string.Equals(e.Data?.ToString(), PassiveAuthClient?.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                CurrentState = State.Browser;
            }
        }

        /// <summary>
        /// Only asks the directory service to cancel its logon. The token source is not touched
        /// here.
        /// </summary>
        private void OnRetrySignInClick(object sender, RoutedEventArgs e)
        {
            m_directoryService.CancelLogOn();
        }

        /// <summary>
        /// Reuses an existing browser and only focuses it. Otherwise it waits for engine
        /// initialization, places a new browser in the content control, hooks its events, and waits
        /// for the browser to initialize before focusing it.
        /// </summary>
        private async Task InitializeBrowser()
        {
            if (m_browser != null)
            {
                m_browser.Focus();
                return;
            }

            await m_browserEngineInitialization;

            ChromeWebBrowser browser = new ChromeWebBrowser
            {
                DisableContextMenu = true,
                Focusable = true
            };

            m_browserContentControl.Content = browser;
            m_browser = browser;

            m_browser.RequestStarted += OnRequestStarted;
            m_browser.UntrustedCertificate += OnUntrustedCertificate;
            m_browser.RequestFinished += OnRequestFinished;

            await m_browser.WaitForInitializationAsync();
            m_browser.Focus();
        }

        /// <summary>
        /// Ignores requests without a URI. On the UI thread it refocuses the browser and clears the
        /// progress text, then prefills the username only when DefaultUsername is set and the
        /// response is 200 OK.
        /// </summary>
        private async void OnRequestFinished(object sender, RequestFinishedEventArgs args)
        {
            if ((args)?.Request?.RequestUri?.ToString() is null)
            {
                return;
            }

            await Dispatcher.SwitchToThread();
            Keyboard.Focus(m_browser);
            UpdateProgressText(null);

            if (string.IsNullOrWhiteSpace(DefaultUsername) || args.ResponseStatus != HttpStatusCode.OK)
            {
                return;
            }

            // The input behavior on the Microsoft and IDP pages are wildly different, so we need to check for the different versions
            // of inputs. This will most likely change in the future when we decorrelate from Azure AD B2B.
            var username = WebUtility.HtmlEncode(DefaultUsername);
            var usernameQuerySelector = WebUtility.HtmlEncode(PassiveAuthLogonControlConfigSection.InitialValues.UsernameQuerySelector);

            // After 500 ms the script fills an email-type input if one exists and is empty.
            // Otherwise, including when the email input already has a value, it writes the name
            // into every element matching the configured selector. Both inserted values are
            // HTML-encoded.
            string javascriptCode = $@"setTimeout(function() {{    
                    let emailInput = document.querySelector('input[type=\'email\']');    
                    if (emailInput && emailInput.value == '') {{        
                        emailInput.value = '{username}';    
                    }}   
                    else {{        
                    let inputsFromIds = document.querySelectorAll('{usernameQuerySelector}');        
                    inputsFromIds.forEach(x => x.value = '{username}');    }}}}, 500);";

            await m_browser.ExecuteScriptAsync(javascriptCode);
            await Dispatcher.SwitchToThread();
            Keyboard.Focus(m_browser);
        }

        /// <summary>
        /// Shows each started request's URI as progress text, on the UI thread.
        /// </summary>
        private async void OnRequestStarted(object sender, RequestEventArgs args)
        {
            if ((args)?.Request?.RequestUri?.ToString() is { } uri)
            {
                await Dispatcher.SwitchToThread();
                UpdateProgressText(uri);
            }
        }

        /// <summary>
        /// The host falls back to localized string 708 when the URL is missing or not absolute. The
        /// error text is localized string 14468 formatted with that host.
        /// </summary>
        private void OnUntrustedCertificate(object sender, UntrustedCertificateEventArgs args)
        {
            string host = TLanguage.GetString(708);
            if (!string.IsNullOrWhiteSpace(args.Url) && Uri.TryCreate(args.Url, UriKind.Absolute, out var url))
            {
                host = url.Host;
            }

            TransitionToError(string.Format(TLanguage.GetString(14468), host));
        }

        /// <summary>
        /// A URI is shown only when ShowDownloadedUrls is enabled. A null URI, or a disabled
        /// setting, clears the text.
        /// </summary>
        private void UpdateProgressText(string uri)
        {
            if (uri != null && PassiveAuthLogonControlConfigSection.InitialValues.ShowDownloadedUrls)
            {
                CurrentProgressText = string.Format(TLanguage.GetString(7529), uri);
            }
            else
            {
                CurrentProgressText = "";
            }
        }

        /// <summary>
        /// Queued on the dispatcher, so browser callbacks can call it from any thread. If the
        /// control is already in Error, it returns early, which keeps the first message and logs it
        /// only once.
        /// </summary>
        private void TransitionToError(string err)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (CurrentState == State.Error)
                {
                    return;
                }

                ErrorMessage = err;
                TargetDirectory = "";
                CurrentState = State.Error;
                m_logger.Error?.Trace(err);

                UpdateProgressText(null);
            }));
        }

        /// <summary>
        /// Order matters: cancel the old source, install a new one, dispose the old one, raise
        /// Canceled, reset the state, and only then await the running task. Any exception from that
        /// task is logged and swallowed, and the stored task is cleared.
        /// </summary>
        private async Task PerformCancellationAsync()
        {
            try
            {
                m_cancellationTokenSource.Cancel();

                // The current CancellationTokenSource can't be thread safe since a bunch of tasks depend on it, which is why we create a duplicate
                // just for the cancellation.
                var lifetimeCancellationSource = m_cancellationTokenSource;
                m_cancellationTokenSource = new CancellationTokenSource();
                lifetimeCancellationSource.Dispose();

                Canceled?.Invoke(this, EventArgs.Empty);
                CurrentState = State.Unknown;

                // If the control is still visible, the canceled loop starts over with the new
                // token, so this await lasts until that new run ends.
                if (m_authenticationTask is { } task)
                {
                    await task;
                    m_authenticationTask = null;
                }
            }
            catch (Exception ex)
            {
                m_logger.Error?.Trace("Unknown exception when performing cancellation", ex);
                m_authenticationTask = null;
            }
        }

        /// <summary>
        /// Allows only one run at a time. The task is kept so cancellation can await it, and only
        /// PerformCancellationAsync clears it. A run that ends on its own is therefore not
        /// restarted until a cancellation happens, such as hiding the control.
        /// </summary>
        private void PerformPassiveAuthentication()
        {
            if (m_authenticationTask != null)
            {
                return;
            }

            m_authenticationTask = PerformPassiveAuthenticationCore();
        }

        private async Task PerformPassiveAuthenticationCore()
        {
            if (m_directoryService == null)
            {
                throw new InvalidOperationException("The control should be initialized");
            }

            bool isCanceled = false;
            // The registration sets isCanceled if cancellation comes during the wait, so the run
            // returns before touching the browser.
            using (m_cancellationTokenSource.Token.Register(() => isCanceled = true))
            {
                await Task.WhenAll(m_directoryChanged.WaitAsync(m_cancellationTokenSource.Token), 
                    m_domainChanged.WaitAsync(m_cancellationTokenSource.Token));

                if (isCanceled)
                {
                    return;
                }
            }

            LogonResult result = LogonResult.Failed;
            // Each pass shows Loading, gets the browser, blanks the page and drops cookies so no
            // earlier session carries over. The loop repeats only while the result is
            // LogOnCanceled and the control is visible.
            do
            {
                CurrentState = State.Loading;
                await InitializeBrowser();

                // Throw out any cookies and empty out the display before starting a new authentication loop
                m_browser.DisplayEmptyPage();
                m_browser.Cookies.Clear();

                // On cancellation this also calls CancelLogOn on the directory service, in
                // addition to the token passed to AuthenticateAsync.
                using (m_cancellationTokenSource.Token.Register((service) => ((IDirectoryService)service).CancelLogOn(), m_directoryService))
                {
                    try
                    {
                        // Without a login environment, the run reports localized string 196 and
                        // leaves the loop.
                        if (PassiveAuthClient == null)
                        {
                            TransitionToError(TLanguage.GetString(196));
                            break;
                        }

                        PassiveAuthClient.Browser = m_browser;
                        PassiveAuthClient.ConfigureForDirectory(DirectoryHostName, DirectoryPort, DirectoryHttpsPort, m_directoryCert);

                        var authResult = await PassiveAuthClient.AuthenticateAsync(m_cancellationTokenSource.Token);
                        var resultDetails = authResult;
                        // Any result other than Success is logged, moved to the Error state, and
                        // ends the loop.
                        if (resultDetails.Result != AuthResult.Success)
                        {
                            m_logger.Error?.Trace($"Unable to correctly authentication using web authentication. Result: {resultDetails.Result}", resultDetails.CaughtException);
                            OnPassiveAuthError(resultDetails, m_cancellationTokenSource.Token);
                            break;
                        }

                        CurrentState = State.Connection;
                        result = await AuthSucceededHandler(resultDetails, m_cancellationTokenSource.Token);
                        // Success and LogOnCanceled clear the state to Unknown; every other result
                        // shows Error.
                        CurrentState = result == LogonResult.Success || result == LogonResult.LogOnCanceled
                            ? State.Unknown
                            : State.Error;

                        // Only the main logon dialog records whether passive authentication
                        // succeeded in the workspace's Login options.
                        if (m_isMainLogonDlg)
                        {
                            var loginDlgOptions = ((Lantedor.Workspace.IWorkspace)Workspace).Options["Login"];
                            if (loginDlgOptions != null)
                            {
                                loginDlgOptions["SupportsPassiveAuthentication"] =
                                    result == LogonResult.Success;
                            }
                        }

                        // Set even on success, from the result's localized text.
                        ErrorMessage = result.GetLocalizedString();
                        TargetDirectory = "";
                    }
                    catch (Exception ex) when (ex is OperationCanceledException || ex is AggregateException && ((AggregateException)ex).InnerExceptions.Any(e => e is OperationCanceledException))
                    {
                        result = LogonResult.LogOnCanceled;
                    }
                    catch (Exception ex)
                    {
                        m_logger.Error?.Trace(ex, $"Unexpected exception when performing web authentication for directory {DirectoryHostName} {PassiveAuthClient}");
                        throw;
                    }
                }
            } while (result == LogonResult.LogOnCanceled && IsVisible);
        }

        /// <summary>
        /// The handler's returned task is not awaited, so the loop ends without waiting for it.
        /// </summary>
        private void OnPassiveAuthError(PassiveAuthSignInResult result, CancellationToken ct)
        {
            ErrorMessage = TLanguage.GetString(196);
            TargetDirectory = "";
            CurrentState = State.Error;
            AuthFailedHandler?.Invoke(result, ct);
        }
        #endregion
    }
}
