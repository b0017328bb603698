/*
 * Describes one character class of a credential policy: the set of characters plus an optional
 * minimum and maximum count. It is compared by value and can be deserialized from JSON.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public sealed class CharacterSetPolicy : IEquatable<CharacterSetPolicy>
    {
        internal CharacterSetPolicy()
        {
        }

        /// <summary>
        /// Copies all three values. CredentialPolicy uses it to clone nested policies, and the
        /// builder uses it to derive a changed copy.
        /// </summary>
        internal CharacterSetPolicy(CharacterSetPolicy other)
        {
            MinimumRequired = other.MinimumRequired;
            MaximumAllowed = other.MaximumAllowed;
            CharacterSet = other.CharacterSet;
        }

        [JsonConstructor]
        internal CharacterSetPolicy(uint? minimumRequired, uint? maximumAllowed, string characterSet)
        {
            MinimumRequired = minimumRequired;
            MaximumAllowed = maximumAllowed;
            CharacterSet = characterSet;
        }

        public uint? MinimumRequired { get; internal set; }

        public uint? MaximumAllowed { get; internal set; }

        public string CharacterSet { get; internal set; }

        public bool Equals(CharacterSetPolicy other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable.Equals treats two nulls as equal and a null against a value as unequal. The
            // character sets are compared ordinally, so "abc" and "ABC" differ.
            return Nullable.Equals(MinimumRequired, other.MinimumRequired)
                && Nullable.Equals(MaximumAllowed, other.MaximumAllowed)
                && string.Equals(CharacterSet, other.CharacterSet);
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

            return obj is CharacterSetPolicy other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Every instance returns the same value, so instances that Equals treats as equal
            // always hash alike, whatever the internal setters change.
            return 1997;
        }
    }
}
