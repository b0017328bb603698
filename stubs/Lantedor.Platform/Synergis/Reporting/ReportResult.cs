// Stand-in for the host's report result (Lantedor.Synergis.Reporting); the host is not shipped.
using System;
using System.Data;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Reporting
{
    /// <summary>
    /// The rows of a report, merged in as the query's results come back.
    /// </summary>
    public class ReportResult : IDisposable
    {
        public IDatastoreProxy Proxy { get; set; }

        public DataTable Data { get; } = new DataTable();

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Merges a table of results into Data; true when it was merged.
        /// </summary>
        public virtual bool MergeResult(DataTable dt)
        {
            MergeRows(dt);
            return true;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Adds the columns that go with a result column (names, thumbnails); true when some were added.
        /// </summary>
        protected virtual bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn) => false;

        protected virtual void MergeRows(DataTable dt)
        {
            Data.Merge(dt);
        }

        /// <summary>
        /// Gives a result column its display name.
        /// </summary>
        protected virtual void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
        }

        /// <summary>
        /// Adds a column to the table, or gives the one of that name.
        /// </summary>
        protected DataColumn InsertColumn(DataTable dataTable, string columnName, Type type)
        {
            return dataTable.Columns[columnName] ?? dataTable.Columns.Add(columnName, type);
        }

        /// <summary>
        /// Has the view of Data sorted and shown again.
        /// </summary>
        protected void InvalidateDataView()
        {
        }
    }
}
