/*
 * Sets a weekly slot as a weekday plus an hour and minute, both given in UTC.
 */
using TelroTo.Common;
using System;
using System.Xml.Serialization;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class WeeklySchedule
    {
        public DayOfWeek ScheduleWeekDay { get; set; }

        public int ScheduleHourUtc { get; set; }
        
        public int ScheduleMinutesUtc { get; set; }
    }
}
