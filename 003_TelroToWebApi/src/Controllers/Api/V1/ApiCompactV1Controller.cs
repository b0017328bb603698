/*
 * Web API actions hidden from API description, each carrying RedirectToHttps and the
 * Api/SecurityCenterCompact privilege. The weekly schedule getter derives its answer from a fixed
 * Sunday 01:00 time through GetAdaptedDateTime, which finds the next such date and converts it
 * between local time and UTC.
 */
using System;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Compact;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiCompactV1Controller : ApiController
    {

        /// <summary>
        /// Add workstation
        /// </summary>
        /// <param name="machineName">Machine name</param>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterCompact")]
        [Route("api/v1/Master/Workstation")]
        [HttpPut]
        public IHttpActionResult AddWorkstation([FromBody] string machineName)
        {
            return Ok();
        }

        /// <summary>
        /// Are there any updates available
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterCompact")]
        [Route("api/v1/Updates/Available")]
        [HttpGet]
        public IHttpActionResult AreUpdatesAvailable()
        {
            return Ok(false);
        }

        /// <summary>
        /// Get the weekly update schedule time
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterCompact")]
        [Route("api/v1/Updates/Schedule/Weekly")]
        [HttpGet]
        public IHttpActionResult GetWeeklyUpdateSchedule()
        {
            // Passing Utc makes GetAdaptedDateTime treat Sunday 01:00 as local time and return its
            // UTC equivalent, so the Utc fields get UTC values; at UTC+2 this gives Saturday, hour
            // 23, minute 0.
            var date = GetAdaptedDateTime(DayOfWeek.Sunday, 1, 0, DateTimeKind.Utc);
            var result = new WeeklySchedule
                         {
                             ScheduleWeekDay = date.DayOfWeek,
                             ScheduleHourUtc = date.Hour,
                             ScheduleMinutesUtc = date.Minute
                         };

            // The schedule object becomes the body of the 200 response.
            return Ok(result);
        }

        /// <summary>
        /// Set the weekly update schedule time
        /// </summary>
        /// <param name="schedule">Schedule</param>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterCompact")]
        [Route("api/v1/Updates/Schedule/Weekly")]
        [HttpPost]
        public IHttpActionResult SetWeeklyUpdateSchedule(WeeklySchedule schedule)
        {
            return Ok();
        }

        /// <summary>
        /// Delay the scheduled updates by the specified number of hours
        /// </summary>
        /// <param name="numberOfHours">Number of hours starting from now</param>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterCompact")]
        [Route("api/v1/Updates/Schedule/Delay")]
        [HttpGet]
        public IHttpActionResult DelayScheduledUpdates(int numberOfHours)
        {
            return Ok();
        }

        /// <summary>
        /// Delete update schedule
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterCompact")]
        [Route("api/v1/Updates/Schedule/Delete")]
        [HttpDelete]
        public IHttpActionResult DeleteUpdateSchedule()
        {
            return Ok();
        }

        /// <summary>
        /// Returns the next date, today included, that falls on day at hours:minutes. The date is
        /// built in the kind opposite to the one requested and then converted to the requested
        /// kind.
        /// </summary>
        private DateTime GetAdaptedDateTime(DayOfWeek day, int hours, int minutes, DateTimeKind kind)
        {
            var now = DateTime.Now;
            var newKind = kind;
            // Local and Utc swap here: the clock is read in the other kind and the date is built
            // in it. Unspecified keeps DateTime.Now and the Unspecified kind, and no conversion
            // follows.
            if (kind == DateTimeKind.Local)
            {
                now = DateTime.UtcNow;
                newKind = DateTimeKind.Utc;
            }
            else if (kind == DateTimeKind.Utc)
            {
                now = DateTime.Now;
                newKind = DateTimeKind.Local;
            }

            var result = new DateTime(now.Year, now.Month, now.Day, hours, minutes, 0, newKind);

            // Advances at most six days; when today already matches, today is kept even if that
            // time has passed.
            while (result.DayOfWeek != day)
            {
                result = result.AddDays(1);
            }

            var adjusted = result;
            // The conversion uses the machine's time zone offset for that date, so the returned
            // DayOfWeek can differ from day.
            if (kind == DateTimeKind.Utc)
            {
                adjusted = result.ToUniversalTime();
            }
            else if (kind == DateTimeKind.Local)
            {
                adjusted = result.ToLocalTime();
            }

            return adjusted;
        }
    }
}
