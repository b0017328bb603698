// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldItemRangeDateTime; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// A date-time range field: absolute (from, to) or relative (a number of time units in the past or future).
    /// </summary>
    public class TypedFieldItemRangeDateTime : TypedFieldItem
    {
        public DateTimeRangeType DateTimeRangeType { get; set; }

        public AbsoluteDateSearch AbsoluteDate { get; set; } = new AbsoluteDateSearch();

        public RelativeDateSearch RelativeDate { get; set; } = new RelativeDateSearch();

        public RelativeDateSearch RelativeDateInFuture { get; set; } = new RelativeDateSearch();

        public class AbsoluteDateSearch
        {
            public DateTime TimeFrom { get; set; }

            public DateTime TimeTo { get; set; }
        }

        public class RelativeDateSearch
        {
            public int Quanta { get; set; }

            public RelativeTimeUnit TimeUnit { get; set; }
        }
    }
}
