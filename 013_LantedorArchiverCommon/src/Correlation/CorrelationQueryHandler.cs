namespace Lantedor.Archiver.Common.Correlation
{
    using System;
    using System.Collections.Generic;

    using Lantedor.Diagnostics.Logging;
    using static Lantedor.Platform.Common.PlatformUIFeatureFlags;
    using Lantedor.Platform.Correlation;
    using Lantedor.Sentinel.Common.DataSet.Correlation;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// Query handler for correlation searches.
    /// </summary>
    public sealed class CorrelationQueryHandler : IDisposable
    {
        /// <summary>
        /// Filled only by InitializeDataSources, then disposed and cleared by Dispose.
        /// </summary>
        private readonly List<VideoDataSource> m_dataSources = new List<VideoDataSource>();
        private readonly IDatastoreProxy m_proxy;
        private readonly ILogger m_logger;
        private readonly Guid m_roleId;

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the archiver is enabled for correlation.
        /// </summary>
        public bool IsEnabled => this.IsCorrelationBookmarksEnabled || this.IsCorrelationCameraEventsEnabled;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A missing flag manager or flag category counts as disabled.
        /// </summary>
        private bool IsCorrelationBookmarksEnabled => m_proxy.FeatureFlagManager?.GetCategory<CorrelationFlags>()?.CorrelationDataSourceBookmarks == true;

        private bool IsCorrelationCameraEventsEnabled => m_proxy.FeatureFlagManager?.GetCategory<CorrelationFlags>()?.CorrelationDataSourceCameraEvents == true;

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CorrelationQueryHandler"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="roleId">The role identifier.</param>
        public CorrelationQueryHandler(ILogger logger, IDatastoreProxy proxy, Guid roleId)
        {
            // The logger may be null, which is why every use of it is null-conditional; the proxy
            // must not be.
            Guard.NotNull(proxy, nameof(proxy));

            m_logger = logger;
            m_proxy = proxy;
            m_roleId = roleId;
            // Initialization errors are logged, not thrown, so construction can succeed with no
            // data sources.
            this.InitializeDataSources();
        }

        /// <summary>
        /// The finalizer passes false so that the managed data sources are not touched from the
        /// finalizer thread.
        /// </summary>
        ~CorrelationQueryHandler()
        {
            this.Dispose(false);
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <remarks>
        /// This private Dispose method is called by the public Dispose method and the destructor.
        /// </remarks>
        /// <param name="disposing">
        /// When disposing==true, it disposes managed resources; otherwise (destructor call), it only
        /// disposes unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing.
            if (this.IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                try
                {
                    foreach (var dataSource in m_dataSources)
                    {
                        dataSource.Dispose();
                    }

                    m_dataSources.Clear();
                }
                catch (Exception ex)
                {
                    // The handler is still marked disposed after this exception is logged.
                    m_logger?.TraceWarning(ex, "Exception caught while disposing correlation datasources: {0}", ex.Message);
                }
            }

            IsDisposed = true;
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        /// <remarks>
        /// This method calls the private Dispose method passing in disposing=true.
        /// </remarks>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);

            // The GC.SuppressFinalize method tells the common language runtime (CLR) not to finalize an
            // object. In this case, if the Dispose method has already done it's work, then finalization is
            // unnecessary. Finalization uses up resources and isn't guaranteed to run. In the worst case, it
            // can "leak" limited (i.e. file handles) or shared resources (i.e. database locks).
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Determines whether the query provided requires correlation.
        /// </summary>
        /// <param name="query">The query to verify.</param>
        /// <returns>
        ///  <c>true</c> if the query provided requires correlation; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCorrelationQuery(IReportQuery query)
        {
            // Any query deriving from CorrelationQueryBase counts, and a null query gives false.
            return (query as CorrelationQueryBase) != null;
        }

        #endregion

        #region Private methods

        ///<summary>
        /// Initializes the data sources.
        /// </summary>
        private void InitializeDataSources()
        {
            // With both flags off, neither CorrelationManager nor any data source is set up.
            if (!this.IsEnabled)
            {
                return;
            }

            try
            {
                // CorrelationManager is static and set up once. Later handlers reuse the first
                // proxy and role id instead of their own.
                if (!CorrelationManager.IsInitialized)
                {
                    CorrelationManager.Initialize(m_proxy, m_roleId);
                }

                if (this.IsCorrelationCameraEventsEnabled)
                {
                    m_dataSources.Add(new EventsDataSource());
                }

                if (this.IsCorrelationBookmarksEnabled)
                {
                    m_dataSources.Add(new BookmarksDataSource());
                }

                // Sources are added to the list before Initialize runs, so Dispose still reaches
                // them if one Initialize call throws.
                foreach (var dataSource in m_dataSources)
                {
                    dataSource.Initialize(m_proxy, m_roleId);
                }
            }
            catch (Exception ex)
            {
                m_logger?.TraceWarning(ex, "Exception caught while initializating correlation: {0}", ex.Message);
            }
        }
        #endregion
    }
}
