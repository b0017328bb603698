// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.AutoVuDataSet (typed data set of the
// reads); the host is not shipped.
using System;
using System.Data;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class AutoVuDataSet : System.Data.DataSet
    {
        /// <summary>
        /// The reads, one row per plate read, with the columns the report merges on.
        /// </summary>
        public class ReadsDataTable : DataTable
        {
            public ReadsDataTable()
                : base("Reads")
            {
                LprImageColumn = Columns.Add("LprImage", typeof(byte[]));
                LprThumbnailImageColumn = Columns.Add("LprThumbnailImage", typeof(byte[]));
                ContextImageColumn = Columns.Add("ContextImage", typeof(byte[]));
                ContextThumbnailImageColumn = Columns.Add("ContextThumbnailImage", typeof(byte[]));
                OverviewOrTireImageColumn = Columns.Add("OverviewOrTireImage", typeof(byte[]));
                OverviewOrTireThumbnailImageColumn = Columns.Add("OverviewOrTireThumbnailImage", typeof(byte[]));
                ZoneIdColumn = Columns.Add("ZoneId", typeof(Guid));
                LotIdColumn = Columns.Add("LotId", typeof(Guid));
                PermitCategoryIdColumn = Columns.Add("PermitCategoryId", typeof(Guid));
            }

            public DataColumn LprImageColumn { get; }

            public DataColumn LprThumbnailImageColumn { get; }

            public DataColumn ContextImageColumn { get; }

            public DataColumn ContextThumbnailImageColumn { get; }

            public DataColumn OverviewOrTireImageColumn { get; }

            public DataColumn OverviewOrTireThumbnailImageColumn { get; }

            public DataColumn ZoneIdColumn { get; }

            public DataColumn LotIdColumn { get; }

            public DataColumn PermitCategoryIdColumn { get; }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReadsRow(builder);

            protected override Type GetRowType() => typeof(ReadsRow);
        }

        public class ReadsRow : DataRow
        {
            internal ReadsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            private ReadsDataTable Reads => (ReadsDataTable)Table;

            public Guid ZoneId => (Guid)this[Reads.ZoneIdColumn];

            public Guid LotId => (Guid)this[Reads.LotIdColumn];

            public Guid PermitCategoryId => (Guid)this[Reads.PermitCategoryIdColumn];

            public bool IsZoneIdNull() => IsNull(Reads.ZoneIdColumn);

            public bool IsLotIdNull() => IsNull(Reads.LotIdColumn);

            public bool IsPermitCategoryIdNull() => IsNull(Reads.PermitCategoryIdColumn);
        }
    }
}
