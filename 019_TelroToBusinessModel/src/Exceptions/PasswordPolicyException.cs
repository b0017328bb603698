using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// A new password breaks the password policy.
    /// </summary>
    public class PasswordPolicyException : Exception
    {
        public PasswordPolicyException(PasswordPolicies policyViolations, string message)
            : base(message)
        {
            PolicyViolations = policyViolations;
        }

        public PasswordPolicies PolicyViolations { get; }
    }
}
