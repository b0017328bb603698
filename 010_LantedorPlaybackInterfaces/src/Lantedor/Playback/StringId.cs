/*
 * Typed wrapper around a string, tagged by its type parameter so that ids of different kinds
 * cannot be mixed. The private constructor rejects null, but a default instance still holds null.
 * For that reason, equality, hashing and the string conversion treat null as the empty string.
 * Equality and ordering are both ordinal.
 */
namespace Lantedor.Playback
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public readonly struct StringId<T> : IEquatable<StringId<T>>, IComparable<StringId<T>>, IComparable
    {
        [DataMember]
        private readonly string m_value;

        /// <summary>
        /// Equals default(StringId&lt;T&gt;), because Equals and GetHashCode treat the null inside
        /// a default instance as an empty string.
        /// </summary>
        public static StringId<T> Empty => new StringId<T>(string.Empty);

        private StringId(string value)
        {
            // As a result, an explicit conversion from a null string throws ArgumentNullException.
            m_value = value ?? throw new ArgumentNullException(nameof(value));
        }

        public override bool Equals(object obj)
        {
            return obj is StringId<T> id && Equals(id);
        }

        public override int GetHashCode()
        {
            return (m_value ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return $"{typeof(T).Name}:{m_value}";
        }

        public bool Equals(StringId<T> other)
        {
            return string.Equals(m_value ?? string.Empty, other.m_value ?? string.Empty);
        }

        public int CompareTo(object obj)
        {
            if (obj is null)
            {
                return 1;
            }

            if (!(obj is StringId<T> stringId))
            {
                throw new ArgumentException($"Wrong type: expected StringId<{typeof(T).Name}> but got {obj.GetType().FullName}");
            }

            return CompareTo(stringId);
        }

        public int CompareTo(StringId<T> other)
        {
            // Compares the raw values, so for a default instance string.Compare sees null, which
            // sorts before every string, including the empty one.
            return string.Compare(m_value, other.m_value, StringComparison.Ordinal);
        }

        public static string CastFrom(StringId<T> value)
        {
            return (string)value;
        }

        public static StringId<T> CastTo(string value)
        {
            return (StringId<T>)value;
        }

        public static bool operator ==(StringId<T> left, StringId<T> right) => left.Equals(right);

        public static bool operator !=(StringId<T> left, StringId<T> right) => !left.Equals(right);

        public static explicit operator string(StringId<T> id)
        {
            // Yields an empty string rather than null for a default instance.
            return id.m_value ?? string.Empty;
        }

        public static explicit operator StringId<T>(string value)
        {
            return new StringId<T>(value);
        }
    }
}
