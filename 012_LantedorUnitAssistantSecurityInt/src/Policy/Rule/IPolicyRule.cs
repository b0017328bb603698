namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    /// <summary>
    /// One rule of a unit's password policy.
    /// </summary>
    public interface IPolicyRule
    {
        /// <summary>
        /// States the rule for the user.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// True when the password respects the rule.
        /// </summary>
        bool IsRespectedBy(string password);
    }
}
