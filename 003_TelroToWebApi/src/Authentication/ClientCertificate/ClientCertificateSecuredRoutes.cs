namespace TelroTo.WebApi.Authentication.ClientCertificate
{
    /// <summary>
    /// The routes that secondary servers call with their client certificate.
    /// </summary>
    public static class ClientCertificateSecuredRoutes
    {
        /// <summary>
        /// api/v1/Slave/..., api/v1/Slaves/... and api/v2/Slaves/...
        /// </summary>
        public const string SecuredApiUri = @"^/api/v\d+/Slaves?/";

        /// <summary>
        /// The SignalR endpoint, where slaves connect to the Master hub.
        /// </summary>
        public const string SignalRUri = @"^/signalr/";
    }
}
