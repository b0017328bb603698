using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    /// <summary>
    /// A unit's login policy, stored as JSON on the unit entity.
    /// </summary>
    public sealed class LoginPolicy
    {
        [JsonConstructor]
        public LoginPolicy(CredentialPolicy passwordPolicy)
        {
            PasswordPolicy = passwordPolicy;
        }

        /// <summary>
        /// Null when the unit states no password rules.
        /// </summary>
        public CredentialPolicy PasswordPolicy { get; }
    }
}
