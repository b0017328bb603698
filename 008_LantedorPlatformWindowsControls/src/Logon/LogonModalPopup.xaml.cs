using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Synergis.Common.Config;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using System;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Interaction logic for LogonModalPopup.xaml
    /// </summary>
    public partial class LogonModalPopup : ModalPopup, ILogonDlg
    {
        public static readonly DependencyProperty ConnectingMessageProperty = DependencyProperty.Register("ConnectingMessage", typeof(string), typeof(LogonModalPopup), new PropertyMetadata(string.Empty));
        public string ConnectingMessage
        {
            get { return (string)GetValue(ConnectingMessageProperty); }
            set { SetValue(ConnectingMessageProperty, value); }
        }

        #region Implementation of ILogonDlg
        private IDirectoryConnection m_connectionInfo;
        public IDirectoryConnection ConnectionInfo
        {
            get { return m_connectionInfo; }
        }

        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Gets if the dialog is active
        /// </summary>
        public bool IsActive
        {
            get { return IsVisible; }
        }

        /// <summary>
        /// Explicit interface member; reports the same WPF visibility as IsActive.
        /// </summary>
        bool ILogonDlg.IsVisible
        {
            get { return IsVisible; }
        }
        #endregion

        #region Constructors and Destructors
        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor
        /// </summary>
        public LogonModalPopup()
        {
            InitializeComponent();

            // With the close button collapsed and border clicks ignored, the shown code closes the
            // popup only through Close, from a RequestHide of the logon control or from Hide.
            ChangeCloseButtonVisibility(Visibility.Collapsed);
            // Disable the border click behavior to avoid killing the processes running after closing it.
            CloseOnBorderClick = false;

            // Both handlers are detached again in Dispose.
            m_logonControl.RequestHide += OnLogonControlRequestHide;
            m_logonControl.ConnectionProgressMessageChanged += OnLogonControlMessageChanged;
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        /// <summary>
        /// Constructor that accept a preset connection info
        /// </summary>
        /// <param name="connectionInfo">Connection info</param>
        public LogonModalPopup(IDirectoryConnection connectionInfo)
            : this()
        {
            // this() has already built the logon control. The stored info reaches it only in
            // Initialize, so it must be set before Initialize is called.
            m_connectionInfo = connectionInfo;
        }

        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Disposes the content
        /// </summary>
        /// <param name="disposing">If true it's an explicit dispose, if false, the dispose is triggered
        /// by the finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // After this the logon control is null. ClearPassword then does nothing, but the other
            // members that use the control throw NullReferenceException, so they must not be
            // called after Dispose.
            base.Dispose(disposing);

            if (disposing && m_logonControl != null)
            {
                m_logonControl.RequestHide -= OnLogonControlRequestHide;
                m_logonControl.ConnectionProgressMessageChanged -= OnLogonControlMessageChanged;
                m_logonControl.Dispose();
                m_logonControl = null;
            }
        }
        #endregion

        #region Private Methods
        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Handle the request to hide event raised by the logon control
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argument unused</param>
        private void OnLogonControlRequestHide(object sender, EventArgs e)
        {
            Close();
        }

        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Handles the logon progress message
        /// </summary>
        private void OnLogonControlMessageChanged(object sender, string message)
        {
            // Forwards the logon control's progress text into the bindable ConnectingMessage.
            ConnectingMessage = message;
        }

        #endregion

        #region ILogonDlg Members

        /// <summary>
        /// Initializes the dialog with workspace
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            // The workspace must also implement Lantedor.Workspace.IWorkspace, or the cast throws.
            // The base is initialized before the logon control.
            base.Initialize((Lantedor.Workspace.IWorkspace)workspace);
            m_logonControl.Initialize(workspace, m_connectionInfo);
        }

        /// <summary>
        /// Loads the connection data of another user
        /// </summary>
        public void LoadOverrideUserConnectionData(IDirectoryConnection directoryConnection)
        {
            // A null connection is ignored and the previous connection info is kept.
            if (directoryConnection != null)
            {
                m_connectionInfo = directoryConnection;
                m_logonControl.LoadOverrideUserConnectionData(m_connectionInfo);
            }
        }

        /// <summary>
        /// Clears the password textbox
        /// </summary>
        public void ClearPassword()
        {
            if (m_logonControl != null)
            {
                m_logonControl.ClearPassword();
            }
        }

        public void LoadPreferences()
        {
            m_logonControl.LoadPreferences();
        }

        /// <summary>
        /// Sets the connection info details section in visible mode.
        /// </summary>
        public void SetStatusDetailsToVisible()
        {
            m_logonControl.SetStatusDetailsToVisible();
        }

        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Displays the logon dialog
        /// </summary>
        public void Display()
        {
            // Repeated calls do not show the popup twice.
            if (!IsVisible)
            {
                Show();
            }
        }

        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Hides the logon dialog
        /// </summary>
        public void Hide()
        {
            // Closes rather than hides; a later Display calls Show again.
            Close();
        }

        public void SetOwner(Window owner)
        {
            Owner = owner;
        }
        /// <summary>
        /// Sets the validation callback for untrusted certificates on the logon control.
        /// </summary>
        public void SetUntrustedCertificateValidationCallback()
        {
            m_logonControl.SetUntrustedCertificateValidationCallback();
        }
        #endregion
    }
}
