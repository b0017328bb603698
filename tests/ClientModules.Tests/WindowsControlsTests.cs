/*
 * Exercises three pieces of list-control logic by calling them directly and checking their
 * results. The first is the conversion between relative time units and refresh seconds in both
 * directions. The second is the typed, duplicate-free list filter criteria and its summary text.
 * The third is the equality of sort description wrappers. No control or window is created, so each
 * test needs only the helper classes.
 */
using System.ComponentModel;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Xunit;

namespace ClientModules.Tests
{
    /// <summary>
    /// 008's logic that loads under Mono without WPF: refresh intervals, list filter criteria, sort rows.
    /// </summary>
    public class WindowsControlsTests
    {
        [Fact]
        public void RefreshInterval_IsTheIntervalInSeconds()
        {
            // Each case is the count times the seconds in one unit: 5 × 60 = 300, 2 × 3600 = 7200,
            // 1 × 86400 = 86400.
            Assert.Equal(300, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Minutes, 5));
            Assert.Equal(7200, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Hours, 2));
            Assert.Equal(86400, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Days, 1));
        }

        [Fact]
        public void RelativeTimeFromSeconds_TakesTheLargestUnitThatDividesEvenly()
        {
            // 172800 is 2 × 86400, so it gives days. 90000 is 25 × 3600 but not a multiple of
            // 86400, so it stays in hours as 25 rather than becoming 1.04 days. 180 is 3 × 60.
            AssertRelativeTime(2, RelativeTimeUnit.Days, TimeUnitHelper.GetRelativeTimeFromSeconds(172800));
            AssertRelativeTime(25, RelativeTimeUnit.Hours, TimeUnitHelper.GetRelativeTimeFromSeconds(90000));
            AssertRelativeTime(3, RelativeTimeUnit.Minutes, TimeUnitHelper.GetRelativeTimeFromSeconds(180));
        }

        [Fact]
        public void Seconds_NotEnabledInTheConfiguration_BecomeOneMinute()
        {
            // Seconds is absent from the offered units. The next two asserts pin what happens when
            // seconds reach the helper anyway: 30 seconds become 60, and 90 seconds become 1
            // minute, not 1.5.
            Assert.Equal(new[] { RelativeTimeUnit.Minutes, RelativeTimeUnit.Hours, RelativeTimeUnit.Days }, TimeUnitHelper.GetRelativeTimeUnits());
            Assert.Equal(60, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Seconds, 30));
            AssertRelativeTime(1, RelativeTimeUnit.Minutes, TimeUnitHelper.GetRelativeTimeFromSeconds(90));
        }

        [Fact]
        public void GenericListFilterCriteria_KeepsDistinctItemsOfItsType()
        {
            // The criteria holds ints, so the next adds check typing as well as uniqueness.
            var criteria = new GenericListFilterCriteria<int>();
            criteria.AddItem(1);
            criteria.AddItem(2);
            // The repeated 1 and the string "3" are both dropped, leaving [1, 2] in insertion
            // order.
            criteria.AddItem(1);
            criteria.AddItem("3");
            Assert.Equal(new[] { 1, 2 }, criteria.Value);

            // Removing the string "2" leaves the int 2 in place, because only items of the element
            // type match.
            criteria.RemoveItem("2");
            criteria.RemoveItem(1);
            Assert.Equal(new[] { 2 }, criteria.Value);
        }

        [Fact]
        public void GenericListFilterCriteria_SummaryListsTheValues_OrTheBaseSummaryWhenEmpty()
        {
            var criteria = new GenericListFilterCriteria<int>();
            // With no values, the summary falls back to the base one, whose Text is null.
            Assert.Null(criteria.GetSummary(null).Text);

            // AddRange goes straight to the list and skips AddItem's duplicate check, so Value
            // holds 1, 2, 1. The summary text still lists each value once.
            criteria.Value.AddRange(new[] { 1, 2, 1 });
            Assert.Equal("1, 2", criteria.GetSummary(null).Text);
        }

        [Fact]
        public void SortDescriptionWrapper_EqualsOnFieldNameOnly()
        {
            var byName = new SortDescriptionWrapper("Name");
            // Direction and FieldTitle differ, yet the two wrappers are equal because only the
            // field name is compared.
            Assert.True(byName.Equals(new SortDescriptionWrapper("Name", ListSortDirection.Descending) { FieldTitle = "Other" }));
            Assert.False(byName.Equals(new SortDescriptionWrapper("Date")));
            // Comparing with null returns false instead of throwing.
            Assert.False(byName.Equals(null));
        }

        private static void AssertRelativeTime(int interval, RelativeTimeUnit unit, RelativeTime time)
        {
            Assert.Equal(interval, time.Interval);
            Assert.Equal(unit, time.Unit);
        }
    }
}
