/*
 * Builds CharacterSetPolicy values step by step without changing shared state. Each With method
 * copies the current policy, changes one value and wraps the copy in a new builder, so an earlier
 * builder can be reused. Build checks that a character set is present and that the minimum does
 * not exceed the maximum, then hands out the held policy.
 */
using System;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public class CharacterSetPolicyBuilder
    {
        public const string DefaultLowerCaseCharacters = "abcdefghijklmnopqrstuvwxyz";
        public const string DefaultUpperCaseCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public const string DefaultDigitCharacters = "0123456789";
        /// <summary>
        /// In this verbatim string the backslash is literal and the doubled quote stands for one
        /// quote character.
        /// </summary>
        public const string DefaultSpecialCharacters = @"`~!@#$%^&*()-+_=[]\{}|;':"",./<>?";

        private readonly CharacterSetPolicy m_characterSetPolicy;

        public CharacterSetPolicyBuilder() : this(new CharacterSetPolicy())
        {
        }

        internal CharacterSetPolicyBuilder(CharacterSetPolicy characterSetPolicy)
        {
            m_characterSetPolicy = characterSetPolicy;
        }

        public CharacterSetPolicyBuilder WithCharacterSet(string characterSet)
        {
            return new(new CharacterSetPolicy(m_characterSetPolicy) { CharacterSet = characterSet });
        }

        public CharacterSetPolicyBuilder WithMinimumRequired(uint minimumRequired)
        {
            return new(new CharacterSetPolicy(m_characterSetPolicy) { MinimumRequired = minimumRequired });
        }

        public CharacterSetPolicyBuilder WithMaximumAllowed(uint maximumAllowed)
        {
            return new(new CharacterSetPolicy(m_characterSetPolicy) { MaximumAllowed = maximumAllowed });
        }

        public CharacterSetPolicyBuilder WithoutCharacter(char forbiddenCharacter)
        {
            // Removes every occurrence of the character; for example, "abc" without 'b' gives
            // "ac". If no character set was set yet, Replace is called on null and throws
            // NullReferenceException.
            var characterSet = m_characterSetPolicy.CharacterSet.Replace(new string(forbiddenCharacter, 1), string.Empty);
            return new(new CharacterSetPolicy(m_characterSetPolicy) { CharacterSet = characterSet });
        }

        public CharacterSetPolicy Build()
        {
            if (string.IsNullOrEmpty(m_characterSetPolicy.CharacterSet))
            {
                throw new InvalidOperationException("The builder is missing the character set to be able to build a CharacterSet policy.");
            }

            // Only checked when both bounds are set. A minimum of 5 with a maximum of 3 throws,
            // while 3 and 3 passes.
            if (m_characterSetPolicy.MinimumRequired.HasValue
                && m_characterSetPolicy.MaximumAllowed.HasValue
                && m_characterSetPolicy.MinimumRequired > m_characterSetPolicy.MaximumAllowed)
            {
                throw new InvalidOperationException($"The builder contains an invalid minimum required policy ({m_characterSetPolicy.MinimumRequired}) " +
                                                    $"compared to the maximum allowed policy ({m_characterSetPolicy.MaximumAllowed}). The minimum should be lesser or equal to the maximum.");
            }

            // Returns the held instance itself, not a copy.
            return m_characterSetPolicy;
        }
    }
}
