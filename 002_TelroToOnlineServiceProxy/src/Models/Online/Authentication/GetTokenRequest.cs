namespace TelroTo.OnlineServiceProxy.Models.Online.Authentication
{
    /// <summary>
    /// Initial token request: a Security Center system id, its hash, hashed Windows SID and machine
    /// name, and a validation key; the client id is fixed.
    /// </summary>
    public class GetTokenRequest
    {
        public string SecurityCenterSystemId { get; set; }
        public string SecurityCenterSystemIdHash { get; set; }
        public string WindowsSIDHash { get; set; }
        public string MachineNameHash { get; set; }
        public string SecurityCenterValidationKey { get; set; }
        public string ClientId => "gus-agent";
    }
}
