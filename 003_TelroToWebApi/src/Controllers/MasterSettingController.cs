namespace TelroTo.WebApi.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;

    using Common.Resources;

    using Web.Model.V1;
    using Web.Model.V1.Server;
    using Web.Proxy;

    using Attributes;

    using TelroTo.Web.Model.V1.ProductModels;

    /// <summary>
    /// Master-side endpoints for slave state, installation results and credentials. Each action
    /// forwards to the proxy; the only local logic is in AreCredentialsValid.
    /// </summary>
    public class MasterSettingController : ApiController
    {
        private readonly IWebProxy _webProxy;

        /// <summary>
        /// Construction fails when no proxy is supplied, so the actions can use _webProxy without
        /// null checks.
        /// </summary>
        public MasterSettingController(IWebProxy webProxy)
        {
            if (webProxy == null)
                throw new NullReferenceException(CommonResources.WebProxyNullReferenceException);

            _webProxy = webProxy;
        }

        /// <summary>
        /// Asks the Slave for the specified identifiers (can be workstation or server)
        /// update their state and refresh their list of new versions/patches available
        /// </summary>
        /// <param name="identifiers">
        /// An array of serverIdentifiers.
        /// </param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Slaves/State/Refresh")]
        [HttpPost]
        public void RefreshSlaveStates([FromBody]string[] identifiers)
        {
            // identifiers is the JSON array from the body. A null or empty array is passed to the
            // proxy as is.
            _webProxy.RefreshSlaveStates(identifiers);
        }

        
        /// <summary>
        /// Asks all the Slaves (can be workstation or server)
        /// update their state and refresh their list of new versions/patches available
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Slaves/State/Refresh/All")]
        [HttpGet]
        public void RefreshAllSlaveStates()
        {
            // The parameterless overload targets all slaves; the array overload above targets only
            // the listed ones.
            _webProxy.RefreshSlaveStates();
        }

        
        /// <summary>
        /// Asks the Master to refresh the list of products for a specific Slave.
        /// </summary>
        /// <param name="identifier">
        /// Id of the Slave
        /// </param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Slaves/Products")]
        [HttpGet]
        public void RefreshProductsForSpecificSlave(string identifier)
        {
            // identifier binds from the query string, so an absent parameter reaches the proxy as
            // null.
            _webProxy.RefreshProductsForSpecificSlave(identifier);
        }

        /// <summary>
        /// Asks the Master to refresh the list of Products for all the specified Slaves.
        /// </summary>
        /// <param name="identifiers">
        /// Identifier of the Slave.
        /// </param>
       [RedirectToHttps]
       [Authorize]
       [Route("api/v1/Slaves/Products/Selected")]
       [HttpPost]
       public void RefreshSlavesProducts( [FromBody]string[] identifiers)
        {
            _webProxy.RefreshSlavesProducts(identifiers);
        }

        /// <summary>
        /// Gets the GUS parameters on the Master
        /// </summary>
        /// <returns>The gus parameters of the master. <see cref="MasterGusParameters"/></returns>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Parameters")]
        [HttpGet]
        public MasterGusParameters GetMasterGusParameters()
        {
            return _webProxy.GetMasterGusParameters();
        }

        /// <summary>
        /// Called by the browser to get the latest installation result for the specified Slave. Can be null if update was never successful.
        /// </summary>
        /// <param name="identifier">the identifier of the Slave</param>
        /// <returns>
        /// <see cref="ProductInstallationResults"/>
        /// </returns>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Installation/Results")]
        [HttpGet]
        public ProductInstallationResults GetInstallationResult(string identifier)
        {
            // A null result from the proxy is returned as a null body, matching the "never
            // successful" case in the summary.
            return _webProxy.GetInstallationResultForSlave(identifier);
        }

        /// <summary>
        /// Called by the browser to get the latest installation result for the specified Slaves. Can be empty if update was never successful for any
        /// of the selected Slaves.
        /// </summary>
        /// <param name="identifiers">the identifier of the Slaves</param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Installation/LatestResult/Selected")]
        [HttpPost]
        public List<SlaveProductInstallationResult> GetLatestInstallationResultForSelectedSlaves([FromBody] string[] identifiers)
        {
            // The identifiers array comes from the body, which lets long selections avoid
            // query-string limits.
            return _webProxy.GetLatestInstallationResultForSelectedSlaves(identifiers);
        }

        /// <summary>
        /// Called by the browser to get the latest installation result for the specified Slave. Can be null if update was never successful.
        /// </summary>
        /// <param name="identifier">the identifier of the Slave</param>
        /// <returns>
        /// <see cref="ProductInstallationResult"/>
        /// </returns>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Installation/LatestResult")]
        [HttpGet]
        public ProductInstallationResult GetLatestInstallationResult(string identifier)
        {
            // Same null-result behaviour as GetInstallationResult, but the result is a single
            // latest ProductInstallationResult.
            return _webProxy.GetLatestInstallationResultForSlave(identifier);
        }

        /// <summary>
        /// Called by the browser to validate each server used in the Slave's gac_machines.xml file.
        /// The method has to verify that the credentials used to connect to the server are currently valid.
        /// If they are not, the web service will try to validate current credentials if any or
        /// credentials from the Security Desk user if any.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Credentials/AreCredentialsValid")]
        [HttpGet]
        public Dictionary<int, string> AreCredentialsValid()
        {
            // The proxy fills a dictionary supplied by the caller rather than returning one, so it
            // must exist before the call.
            var values = new Dictionary<int, string>();
            _webProxy.ValidateAllCredentials(values);
            // Returned even when the proxy added nothing, giving an empty object rather than null.
            return values;
        }

        /// <summary>
        /// Called by the browser to check if SC applications should be installed/refreshed on the Slave.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Updates")]
        [HttpPost]
        public Dictionary<string, string> CheckForSlaveUpdates()
        {
            return _webProxy.CheckForSlaveUpdates();
        }

        /// <summary>
        /// Called by the browser for the selected Slave to initiate the update process.
        /// </summary>
        /// <param name="slavesUpdateInformation">informations for all servers with SC needing to be updated</param>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/UpdateProducts")]
        [HttpPut]
        public List<string> UpdateSlaveProducts(  [FromBody]SlavesUpdateInformation slavesUpdateInformation)
        {
            // The returned list is whatever the proxy produces; no check is made here on
            // slavesUpdateInformation.
            return _webProxy.UpdateSlaveProducts(slavesUpdateInformation);
        }

        /// <summary>
        /// Gets the identifier in the Slave filename if the latest update was successful. 
        /// If the update was not successful the custom message returned is "ERROR_UPDATE : Update failed on any selected slave".
        /// Can also return null if no installation request can be found or no items can be found (the update never started).
        /// If the update is not completed yet, the value returned is an empty string.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/Installation/Items")]
        [HttpGet]
        public Dictionary<string, string> GetItemsFromInstallationRequest(string identifier)
        {
            // Null, empty-string and error-message results described above all come from the proxy
            // and pass through unchanged.
            return _webProxy.GetSlaveItemsFromInstallationRequest(identifier);
        }

        /// <summary>
        /// Called by Slave when the software manager has done its work.
        /// It calls all the other slaves while clearing the installation directory
        /// on itself. So this call is on the master, the individual slaves have a call
        /// to manage their own installation directory.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/ScInstallationComplete")]
        [HttpGet]
        public void ScInstallationComplete()
        {
            // Four ScInstallationComplete routes exist. v1 takes no arguments and uses GET; v2
            // through v4 use POST with an arguments body.
            _webProxy.ScInstallationComplete();
        }

        /// <summary>
        /// Called by Slave when the software manager has done its work.
        /// It calls all the other slaves while clearing the installation directory
        /// on itself. So this call is on the master, the individual slaves have a call
        /// to manage their own installation directory.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v2/Master/ScInstallationComplete")]
        [HttpPost]
        public void ScInstallationCompleteWithPassword([FromBody] Web.Model.V1.ScInstallationArguments arguments)
        {
            // v2 and v3 take the same V1 argument model and reach the same proxy overload. Only
            // their authorization attribute differs.
            _webProxy.ScInstallationComplete(arguments);
        }

        /// <summary>
        /// Called by Slave when the software manager has done its work.
        /// It calls all the other slaves while clearing the installation directory
        /// on itself. So this call is on the master, the individual slaves have a call
        /// to manage their own installation directory.
        /// </summary>
        [RedirectToHttps]
        [SoftwareInstallationAuthorization]
        [Route("api/v3/Master/ScInstallationComplete")]
        [HttpPost]
        public void ScInstallationComplete( [FromBody] Web.Model.V1.ScInstallationArguments arguments)
        {
            // This uses SoftwareInstallationAuthorization instead of Authorize. Changing the
            // attribute changes who can reach this route, not what it does.
            _webProxy.ScInstallationComplete(arguments);
        }
        

        /// <summary>
        /// Called by Slave when the software manager has done its work.
        /// It calls all the other slaves while clearing the installation directory
        /// on itself. So this call is on the master, the individual slaves have a call
        /// to manage their own installation directory.
        /// </summary>
        [RedirectToHttps]
        [SoftwareInstallationAuthorization]
        [Route("api/v4/Master/ScInstallationComplete")]
        [HttpPost]
        public void ScInstallationCompletev4([FromBody] Web.Model.V2.ScInstallationArguments arguments)
        {
            // The V2 argument model selects a different proxy overload than v2 and v3.
            _webProxy.ScInstallationComplete(arguments);
        }


        /// <summary>
        /// Gets the list of Slave servers and Workstations currently available.
        /// </summary>
        /// <returns>
        /// <see cref="Web.Model.V1.Slaves"/>
        /// </returns>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Slaves")]
        [HttpGet]
        public Web.Model.V1.Slaves GetSlaves()
        {
            return _webProxy.GetSlaves();
        }

        /// <summary>
        /// Called to reset the server list used in the Slave's gac_machines.xml file.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Slaves/Servers")]
        [HttpPut]
        public void SetServers()
        {
            // PUT with no body: the proxy rebuilds the server list from its own data.
            _webProxy.SetServers();
        }

        /// <summary>
        /// Called to reset the workstation list used in the Slave's gac_machines.xml file.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Slaves/Workstations")]
        [HttpPut]
        public void SetWorkstations()
        {
            // Same pattern as SetServers, applied to the workstation list.
            _webProxy.SetWorkstations();
        }

        /// <summary>
        /// Called to Validate if the User is Admin.
        /// </summary>
        /// <para>user name</para>
        /// <para>password</para>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/ServiceUser/IsAdmin")]
        [HttpPost]
        public bool ValidateUserIdAdmin( [FromBody] Web.Model.V1.ServiceCredential serviceCrendential)
        {
            // This checks the credential in the body, which need not belong to the
            // already-authenticated caller.
            return _webProxy.IsUserAdmin(serviceCrendential);
        }

        /// <summary>
        /// Called by browser to validate Collection policy if client wants to update only collection policy. If policy.txt is not Modified, will popup filter options on browser.
        /// </summary>
        [RedirectToHttps]
        [Authorize]
        [Route("api/v1/Master/DisplayCollectionPolicy")]
        [HttpPut]
        public bool DisplayCollectionPolicyOptions([FromBody] SlaveProductUpdateInformations[] selectedServers)
        {
            // A null or empty selection is passed to the proxy unchanged.
            return _webProxy.DisplayCollectionPolicyOptions(selectedServers);
        }
    }
}
