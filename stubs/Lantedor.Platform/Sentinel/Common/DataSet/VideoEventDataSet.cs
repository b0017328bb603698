// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.VideoEventDataSet; the host is not shipped.
using System;
using System.Data;

namespace Lantedor.Sentinel.Common.DataSet
{
    /// <summary>
    /// Typed data set of camera events and bookmarks, as the archiver returns them.
    /// </summary>
    public class VideoEventDataSet : System.Data.DataSet
    {
        public VideoEventDataSet()
        {
            Tables.Add(new VideoEventsDataTable());
        }

        public VideoEventsDataTable VideoEvents => (VideoEventsDataTable)Tables["VideoEvents"];

        public class VideoEventsDataTable : DataTable
        {
            public VideoEventsDataTable()
                : base("VideoEvents")
            {
                Columns.Add("CameraGuid", typeof(Guid));
                Columns.Add("EventTime", typeof(DateTime));
                Columns.Add("EventType", typeof(uint));
                Columns.Add("MediaTypeGuid", typeof(Guid));
                Columns.Add("Notes", typeof(string));
                Columns.Add("TimeZone", typeof(string));
                Columns.Add("Value", typeof(int));
            }

            public VideoEventsRow NewVideoEventsRow() => (VideoEventsRow)NewRow();

            protected override Type GetRowType() => typeof(VideoEventsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new VideoEventsRow(builder);
        }

        public class VideoEventsRow : DataRow
        {
            internal VideoEventsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public Guid CameraGuid { get => (Guid)this["CameraGuid"]; set => this["CameraGuid"] = value; }

            public DateTime EventTime { get => (DateTime)this["EventTime"]; set => this["EventTime"] = value; }

            public uint EventType { get => (uint)this["EventType"]; set => this["EventType"] = value; }

            public Guid MediaTypeGuid { get => (Guid)this["MediaTypeGuid"]; set => this["MediaTypeGuid"] = value; }

            public string Notes { get => (string)this["Notes"]; set => this["Notes"] = value; }

            public string TimeZone { get => (string)this["TimeZone"]; set => this["TimeZone"] = value; }

            public int Value { get => (int)this["Value"]; set => this["Value"] = value; }

            public bool IsCameraGuidNull() => IsNull("CameraGuid");

            public bool IsEventTimeNull() => IsNull("EventTime");

            public bool IsEventTypeNull() => IsNull("EventType");

            public bool IsMediaTypeGuidNull() => IsNull("MediaTypeGuid");

            public bool IsNotesNull() => IsNull("Notes");

            public bool IsTimeZoneNull() => IsNull("TimeZone");

            public bool IsValueNull() => IsNull("Value");
        }
    }
}
