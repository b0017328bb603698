/*
 * Assembles a validated CredentialPolicy. Each With method returns a new builder around a modified
 * copy of the current policy, so a partly configured builder can be branched without affecting the
 * others. The default methods build each character class from the matching default set in
 * CharacterSetPolicyBuilder, with no count limits. Build returns a policy only if all four
 * character classes are present and the length bounds are in order.
 */
using System;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public class CredentialPolicyBuilder
    {
        private readonly CredentialPolicy m_credentialPolicy;
        /// <summary>
        /// Stays empty because its own With methods return new builders. It only serves as the
        /// starting point for the default character set policies.
        /// </summary>
        private readonly CharacterSetPolicyBuilder m_characterSetPolicyBuilder = new();

        public CredentialPolicyBuilder()
        {
            m_credentialPolicy = new CredentialPolicy();
        }

        internal CredentialPolicyBuilder(CredentialPolicy credentialPolicy)
        {
            m_credentialPolicy = credentialPolicy;
        }

        public CredentialPolicyBuilder WithDefaultPolicy()
        {
            // Applies the four defaults in sequence, each call producing a new builder. A length
            // already set on this builder carries over through the copies.
            return this.WithDefaultLowerCasePolicy().WithDefaultUpperCasePolicy().WithDefaultDigitPolicy().WithDefaultSpecialCharacterPolicy();
        }

        public CredentialPolicyBuilder WithDefaultLowerCasePolicy()
        {
            return WithLowerCasePolicy(m_characterSetPolicyBuilder.
                WithCharacterSet(CharacterSetPolicyBuilder.DefaultLowerCaseCharacters).Build());
        }

        public CredentialPolicyBuilder WithDefaultUpperCasePolicy()
        {
            return WithUpperCasePolicy(m_characterSetPolicyBuilder.
                WithCharacterSet(CharacterSetPolicyBuilder.DefaultUpperCaseCharacters).Build());
        }

        public CredentialPolicyBuilder WithDefaultDigitPolicy()
        {
            return WithDigitPolicy(m_characterSetPolicyBuilder.
                WithCharacterSet(CharacterSetPolicyBuilder.DefaultDigitCharacters).Build());
        }

        public CredentialPolicyBuilder WithDefaultSpecialCharacterPolicy()
        {
            return WithSpecialCharacterPolicy(m_characterSetPolicyBuilder.
                WithCharacterSet(CharacterSetPolicyBuilder.DefaultSpecialCharacters).Build());
        }

        public CredentialPolicyBuilder WithLowerCasePolicy(CharacterSetPolicy lowerCasePolicy)
        {
            // The given policy is stored as passed, while the copy of m_credentialPolicy clones
            // only the other nested policies. Null is accepted here and rejected only by Build.
            return new CredentialPolicyBuilder(new CredentialPolicy(m_credentialPolicy) { LowerCasePolicy = lowerCasePolicy });
        }

        public CredentialPolicyBuilder WithUpperCasePolicy(CharacterSetPolicy upperCasePolicy)
        {
            return new CredentialPolicyBuilder(new CredentialPolicy(m_credentialPolicy) { UpperCasePolicy = upperCasePolicy });
        }

        public CredentialPolicyBuilder WithDigitPolicy(CharacterSetPolicy digitPolicy)
        {
            return new CredentialPolicyBuilder(new CredentialPolicy(m_credentialPolicy) { DigitPolicy = digitPolicy });
        }

        public CredentialPolicyBuilder WithSpecialCharacterPolicy(CharacterSetPolicy specialCharacterPolicy)
        {
            return new CredentialPolicyBuilder(new CredentialPolicy(m_credentialPolicy) { SpecialCharacterPolicy = specialCharacterPolicy });
        }

        public CredentialPolicyBuilder WithMinimumLength(uint minimumLength)
        {
            return new CredentialPolicyBuilder(new CredentialPolicy(m_credentialPolicy) { MinimumLength = minimumLength });
        }

        public CredentialPolicyBuilder WithMaximumLength(uint maximumLength)
        {
            return new CredentialPolicyBuilder(new CredentialPolicy(m_credentialPolicy) { MaximumLength = maximumLength });
        }

        public CredentialPolicy Build()
        {
            // All four character classes are required even when they set no count limits. A
            // builder missing any of them throws here whatever its lengths are.
            if (m_credentialPolicy.LowerCasePolicy == null ||
                m_credentialPolicy.UpperCasePolicy == null ||
                m_credentialPolicy.DigitPolicy == null ||
                m_credentialPolicy.SpecialCharacterPolicy == null)
            {
                throw new InvalidOperationException("The builder is missing one or more character set policy to be able to build a CredentialPolicy.");
            }

            // Uses the same ordering rule as for character sets. For example,
            // WithMinimumLength(12).WithMaximumLength(8) throws, while leaving either bound unset
            // skips the check.
            if (m_credentialPolicy.MinimumLength.HasValue &&
                m_credentialPolicy.MaximumLength.HasValue &&
                m_credentialPolicy.MinimumLength > m_credentialPolicy.MaximumLength)
            {
                throw new InvalidOperationException($"The builder contains an invalid minimum length policy ({m_credentialPolicy.MinimumLength}) " +
                                                    $"compared to the maximum length policy ({m_credentialPolicy.MaximumLength}). The minimum should be lesser or equal to the maximum.");
            }

            // Hands out the held instance. A later With call on this builder copies it rather than
            // changing it.
            return m_credentialPolicy;
        }

    }
}
