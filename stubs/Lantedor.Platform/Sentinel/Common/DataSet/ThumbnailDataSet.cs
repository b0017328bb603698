// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.ThumbnailDataSet; the host is not shipped.
using System;
using System.Data;

namespace Lantedor.Sentinel.Common.DataSet
{
    /// <summary>
    /// Typed data set of camera thumbnails.
    /// </summary>
    public class ThumbnailDataSet : System.Data.DataSet
    {
        public ThumbnailDataSet()
        {
            Tables.Add(new ThumbnailsDataTable());
        }

        public ThumbnailsDataTable Thumbnails => (ThumbnailsDataTable)Tables["Thumbnails"];

        public class ThumbnailsDataTable : DataTable
        {
            public ThumbnailsDataTable()
                : base("Thumbnails")
            {
                Columns.Add("Thumbnail", typeof(byte[]));
            }

            protected override Type GetRowType() => typeof(ThumbnailsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ThumbnailsRow(builder);
        }

        public class ThumbnailsRow : DataRow
        {
            internal ThumbnailsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public byte[] Thumbnail { get => (byte[])this["Thumbnail"]; set => this["Thumbnail"] = value; }

            public bool IsThumbnailNull() => IsNull("Thumbnail");
        }
    }
}
