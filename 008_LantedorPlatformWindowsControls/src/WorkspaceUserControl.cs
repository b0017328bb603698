namespace Lantedor.Platform.Windows.Controls
{
    using System;
    using System.Windows.Controls;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Windows.Controls;
    

    /// <summary>
    /// Base control to load a specific control based on the given workspace.
    /// </summary>
    public class WorkspaceUserControl : UserControl, IDisposable
    {
        #region Fields

        private bool m_isDisposed;
       
        #endregion

        #region Properties

        /// <summary>
        /// True if Initialze have been call.
        /// </summary>
        public bool IsAlreadyInitialized
        {
            // Either reference being set counts as initialized, so a second Initialize call with a
            // workspace returns without doing anything.
            get { return Workspace != null || Proxy != null; }
        }
        
        /// <summary>
        /// Gets the proxy associated to this workspace.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the current workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets whether this object has been disposed or not.
        /// </summary>
        public bool IsDisposed
        {
            get { return m_isDisposed; }
        }

        /// <summary>
        /// The connection handler used for connection related events (logging off).
        /// If not specified, the Proxy will be used instead.
        /// </summary>
        protected IDatastoreProxy ConnectionHandler { get; private set; }
        
        /// <summary>
        /// Gets whether this control should be automatically close when the connection to the current Proxy is lost
        /// </summary>
        protected virtual bool AutoCloseOnLoggOff
        {
            get { return true; }
        }
        #endregion
       
        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            //This prevents a memory leak caused by the subscription
            if (disposing)
            {
                // Unsubscribe from events and commands.
                UnsubscribeToDisconnected();
                // Derived classes detach their own workspace handlers here, before the Workspace
                // reference is cleared.
                UnsubscribeWorkspace();

                // Set the workspace to null must message to release the references to the proxy and also workspace items
                // This must be called explicitly before proxy is nullified
                Workspace = null;

                // Clear from memory
                UnsubscribeProxy();
                // UnsubscribeProxy must run before Proxy is cleared, because overrides may still
                // need the proxy to detach.
                Proxy = null;
                
                // Set only when disposing is true; a Dispose(false) call leaves the control marked
                // as not disposed.
                m_isDisposed = true;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize this control with the connection handler that is specified to this instance.
        /// </summary>
        /// <param name="connectionHandler"></param>
        public void Initialize(IDatastoreProxy connectionHandler)
        {
            // Attaches only the log-off handling; Workspace and Proxy stay null, so a later
            // Initialize with a workspace still runs and replaces this handler.
            SubscribeToDisconnected(connectionHandler);
        }

        /// <summary>
        /// Initialize this control with the given workspace
        /// </summary>
        /// <param name="workspace">the current workspace</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
           
            // Prevent double initialization.
            if (IsAlreadyInitialized)
                return;

            Workspace = workspace;
            Proxy = workspace.Proxy;
            // The proxy becomes the connection handler and replaces any handler set by the other
            // Initialize overload.
            SubscribeProxy();
            SubscribeWorkspace();
        }

        /// <summary>
        /// Subscribes to Proxy events.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
            SubscribeToDisconnected(Proxy);
        }

        /// <summary>
        /// Subscribes to Workspace events (e.g.: by overriding).
        /// </summary>
        protected virtual void SubscribeWorkspace()
        {
        }

        /// <summary>
        /// UnSubscribes from Proxy events and clear references.
        /// </summary>
        protected virtual void UnsubscribeProxy()
        {
            UnsubscribeToDisconnected();
        }

        /// <summary>
        /// Unsubscribes from events (e.g.: by overriding).
        /// </summary>
        protected virtual void UnsubscribeWorkspace()
        {
        }

        //Note: Caching some references and subscribing to events as soon as the current selection occur
        // is really just a limitation of forced implementation strategy that is imposed to prevent
        // memory leak.
        // Since any derivate class must unsubscribe explicitly from events raised by Proxy o Workspace when
        // they are unconditionnally raised, we need to prevent the same process in the base class. That's 
        // why we make all calls explicit.

        /// <summary>
        /// Subscribes to the proxy disconnected event.
        /// </summary>
        /// <param name="connectionHandler"></param>
        protected virtual void SubscribeToDisconnected(IDatastoreProxy connectionHandler)
        {
            // Only one handler is kept at a time; the previous handler is detached first so
            // OnDisconnected never fires twice.
            if (ConnectionHandler != null)
            {
                UnsubscribeToDisconnected();
                ConnectionHandler = null;
            }

            ConnectionHandler = connectionHandler;

            // Connected to the proxy LoggedOff event if Proxy isn't null.
            if (ConnectionHandler != null)
            {
                // A null handler leaves the control with no log-off handling at all.
                ConnectionHandler.LoggedOff += OnDisconnected;
            }
        }

        /// <summary>
        /// Unsubscribes to the proxy disconnected event and clears the reference.
        /// </summary>
        protected virtual void UnsubscribeToDisconnected()
        {
            // Disconnected from the proxy LoggedOff event and clear the reference.
            // MUST clear ConnectionHandler member since we must consider that this control could have
            // been reactivatable at the __next__ connection (but not at the same time).
            if (ConnectionHandler != null)
            {
                ConnectionHandler.LoggedOff -= OnDisconnected;
                // The reference is cleared so that a later connection can subscribe again from a
                // clean state.
                ConnectionHandler = null;
            }
        }
        #endregion

        #region Event Members

        /// <summary>
        /// Closes the control when the connection handler is logged off, if AutoCloseOnLoggOff is set.
        /// </summary>
        private void OnDisconnected(object sender, LoggedOffEventArgs e)
        {
            if (AutoCloseOnLoggOff)
            {
                // Log-off closes the control's modal window with the OK result; derived classes
                // opt out by overriding AutoCloseOnLoggOff.
                Modal.Close(this, EmoMessageBoxInput.OKButton);
            }
        }
        #endregion
    }
}
