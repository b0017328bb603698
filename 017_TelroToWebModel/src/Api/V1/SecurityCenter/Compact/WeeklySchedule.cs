/*
 * A weekly time slot: a day of the week, plus hour and minute fields in UTC.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.SecurityCenter.Compact
{
    public class WeeklySchedule
    {
        public DayOfWeek ScheduleWeekDay { get; set; }
        public int ScheduleHourUtc { get; set; }
        public int ScheduleMinutesUtc { get; set; }
    }
}
