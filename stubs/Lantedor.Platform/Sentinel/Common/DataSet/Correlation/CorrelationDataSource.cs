// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationDataSource; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Correlation;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Enumerations.Correlation;
using Lantedor.Platform.Correlation.Models;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    /// <summary>
    /// Base of a source of data for correlation searches: what it offers, and how it answers a query.
    /// </summary>
    public abstract class CorrelationDataSource : IDisposable
    {
        public const string Field_Title = "Title";
        public const string Field_Description = "Description";
        public const string Field_TimeZone = "TimeZone";
        public const string Field_CameraId = "CameraId";
        public const string Field_ArchiveSourceId = "ArchiveSourceId";

        public abstract Guid DataType { get; }

        public abstract string DataTypeName { get; }

        public Guid RoleId { get; private set; }

        protected IDatastoreProxy Proxy { get; private set; }

        protected ILogger Logger { get; } = GlobalLogManager.CreateInstanceLogger(null);

        protected string DefaultResourceDictionary => string.Empty;

        protected abstract bool IsEventDriven { get; }

        protected abstract bool IsInitiallyEnabled { get; }

        protected abstract bool SupportsTemporalSearch { get; }

        protected abstract bool SupportsSpatialSearch { get; }

        protected abstract IList<CorrelationSupportedSearchParameter> SupportedSearchParameters { get; }

        protected abstract IList<CorrelationReportColumn> ReportColumns { get; }

        public void Initialize(IDatastoreProxy proxy, Guid roleId)
        {
            Proxy = proxy;
            RoleId = roleId;
        }

        public virtual void Dispose()
        {
        }

        protected abstract DatumVisualModel GetDatumDescriptor();

        protected abstract Task ProcessCorrelationQuery(CorrelationDataSourceQuery query, Action<IList<Datum>> rowsReady, CancellationToken cancellation);

        protected virtual Task ProcessCorrelationExtendedFieldQuery(CorrelationDataSourceExtendedFieldQuery query, Action<IList<CorrelationExtendedFieldResult>> rowsReady, CancellationToken cancellation) => Task.FromResult(0);

        public static class Format
        {
            public static string ToStringDetail(Guid value) => value.ToString();
        }
    }
}
