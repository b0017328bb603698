/*
 * Holds a credential's rules: an optional minimum and maximum length plus one CharacterSetPolicy
 * each for lower case, upper case, digits and special characters. Instances are created through
 * CredentialPolicyBuilder or by JSON deserialization. They are compared field by field, including
 * the nested policies. Copies are deep, so a derived policy shares no nested objects with its
 * source.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public sealed class CredentialPolicy : IEquatable<CredentialPolicy>
    {
        internal CredentialPolicy()
        {
        }

        internal CredentialPolicy(CredentialPolicy other)
        {
            MinimumLength = other.MinimumLength;
            MaximumLength = other.MaximumLength;
            // Each nested policy is cloned and a null one stays null, so the copy shares no
            // CharacterSetPolicy instance with the original.
            LowerCasePolicy = other.LowerCasePolicy != null ? new CharacterSetPolicy(other.LowerCasePolicy) : null;
            UpperCasePolicy = other.UpperCasePolicy != null ? new CharacterSetPolicy(other.UpperCasePolicy) : null;
            DigitPolicy = other.DigitPolicy != null ? new CharacterSetPolicy(other.DigitPolicy) : null;
            SpecialCharacterPolicy = other.SpecialCharacterPolicy != null ? new CharacterSetPolicy(other.SpecialCharacterPolicy) : null;
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor, matching its parameters to JSON properties by
        /// name. No validation runs here, unlike CredentialPolicyBuilder.Build.
        /// </summary>
        [JsonConstructor]
        internal CredentialPolicy(uint? minimumLength, uint? maximumLength,
            CharacterSetPolicy lowerCasePolicy, CharacterSetPolicy upperCasePolicy,
            CharacterSetPolicy digitPolicy, CharacterSetPolicy specialCharacterPolicy)
        {
            MinimumLength = minimumLength;
            MaximumLength = maximumLength;
            LowerCasePolicy = lowerCasePolicy;
            UpperCasePolicy = upperCasePolicy;
            DigitPolicy = digitPolicy;
            SpecialCharacterPolicy = specialCharacterPolicy;
        }

        public uint? MinimumLength { get; internal set; }

        public uint? MaximumLength { get; internal set; }

        public CharacterSetPolicy LowerCasePolicy { get; internal set; }

        public CharacterSetPolicy UpperCasePolicy { get; internal set; }

        public CharacterSetPolicy DigitPolicy { get; internal set; }

        public CharacterSetPolicy SpecialCharacterPolicy { get; internal set; }

        public bool Equals(CredentialPolicy other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The two-argument Equals is the static object.Equals. Two null nested policies
            // therefore count as equal, and non-null ones are compared through
            // CharacterSetPolicy.Equals.
            return Nullable.Equals(MinimumLength, other.MinimumLength) &&
                    Nullable.Equals(MaximumLength, other.MaximumLength) &&
                    Equals(LowerCasePolicy, other.LowerCasePolicy) &&
                    Equals(UpperCasePolicy, other.UpperCasePolicy) &&
                    Equals(DigitPolicy, other.DigitPolicy) &&
                    Equals(SpecialCharacterPolicy, other.SpecialCharacterPolicy);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is CredentialPolicy other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Returns the same value for every instance, which keeps it consistent with the
            // field-based Equals above.
            return 1997;
        }
    }
}
