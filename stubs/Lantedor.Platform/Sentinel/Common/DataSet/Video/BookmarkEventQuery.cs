// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Video.BookmarkEventQuery; the host is not shipped.
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Sentinel.Common.DataSet.Video
{
    /// <summary>
    /// Queries the bookmarks of cameras.
    /// </summary>
    public class BookmarkEventQuery : ReportQuery
    {
        public BookmarkEventQuery(bool useDeviceTimeZone)
            : base(useDeviceTimeZone)
        {
        }

        public string DescriptionFilter { get; set; }
    }
}
