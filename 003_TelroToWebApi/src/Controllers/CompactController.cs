namespace TelroTo.WebApi.Controllers
{
    #region using directive

    using System;
    using System.Net;
    using System.Web.Http;
    using Common.Resources;
    using Web.Model.V1;
    using Web.Proxy;
    using Attributes;

    #endregion

    /// <summary>
    /// Thin routing layer: every action forwards to the injected proxy, so scheduling rules and
    /// input checks live behind IWebProxy, not here.
    /// </summary>
    public class CompactController : ApiController
    {
        private readonly IWebProxy _webProxy;

        /// <summary>
        /// Construction fails when no proxy is supplied, so the actions can use _webProxy without
        /// null checks.
        /// </summary>
        public CompactController(IWebProxy webProxy)
        {
            if (webProxy == null)
                throw new NullReferenceException(CommonResources.WebProxyNullReferenceException);

            _webProxy = webProxy;
        }

        /// <summary>
        /// Used by the Master to send the hostname of a workstation (slaves are no sent with this method) to the Master 
        /// Hostname of a workstation should be send to master with this method 
        /// In the controller it checks if the slave is already known . If not add the WS to the Master data base of slaves
        /// </summary>
        /// <param name="machineName">name of the machine the workstation is running </param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Workstation")]
        [HttpPut]
        public void AddWorkstation([FromBody] string machineName)
        {
            // machineName is bound from the request body as a single simple value, not from the
            // URI.
            _webProxy.AddWorkstation(machineName);
        }

        /// <summary>
        /// Checks if scheduled updated are available
        /// </summary>
        /// <returns>
        /// Returns true if a newer version of a product is available
        /// Returns false if no updates are available.
        /// </returns>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Updates/Available")]
        [HttpGet]
        public bool AreUpdatesAvailable()
        {
            return _webProxy.AreUpdatesAvailable();
        }

        /// <summary>
        /// Gets the current Schedule
        /// </summary>
        /// <returns>
        /// returns null if there is no schedule
        /// </returns>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Updates/Schedule/Weekly")]
        [HttpGet]
        public WeeklySchedule GetWeeklyUpdateSchedule()
        {
            return _webProxy.GetWeeklyUpdateSchedule();
        }

        /// <summary>
        /// Sets the update schedule for the Master and its Workstations
        /// </summary>
        /// <param name="schedule">defines the schedule to be set (if null, delete schedule)</param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Updates/Schedule/Weekly")]
        [HttpPost]
        public HttpStatusCode SetWeeklyUpdateSchedule(WeeklySchedule schedule)
        {
            _webProxy.SetWeeklyUpdateSchedule(schedule);
            // OK is written as the response value. If the proxy throws, this line is not reached
            // and the exception becomes the response.
            return HttpStatusCode.OK;
        }
        
        /// <summary>
        /// Delays the scheduled updates by the specified number of hours
        /// </summary>
        /// <param name="numberOfHours">number of hours to delay scheduled updates</param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Updates/Schedule/Delay")]
        [HttpGet]
        public HttpStatusCode DelayScheduledUpdates(int numberOfHours)
        {
            // numberOfHours binds from the query string. No range check happens here, so zero or
            // negative values reach the proxy unchanged.
            _webProxy.DelayScheduledUpdates(numberOfHours);
            return HttpStatusCode.OK;
        }

        /// <summary>
        /// Deletion has its own route rather than a DELETE on the weekly schedule route.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Updates/Schedule/Delete")]
        [HttpDelete]
        public HttpStatusCode DeleteUpdateSchedule()
        {
            _webProxy.DeleteUpdateSchedule();
            return HttpStatusCode.OK;
        } 
    }
}
