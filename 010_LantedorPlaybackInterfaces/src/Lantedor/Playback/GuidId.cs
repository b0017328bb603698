/*
 * Typed wrapper around a Guid. The type parameter only tags what kind of id it is, so ids of
 * different kinds cannot be mixed at compile time. Equality, hashing and ordering all delegate to
 * the wrapped Guid. Conversions to and from Guid are explicit; CastFrom and CastTo are their
 * method forms, and the nullable conversions map null to null. As a data contract, it serializes
 * only the private Guid field.
 */
namespace Lantedor.Playback
{
    using System;
    using System.Runtime.Serialization;
    
    [DataContract]
    public readonly struct GuidId<T> : IEquatable<GuidId<T>>, IComparable<GuidId<T>>, IComparable
    {
        [DataMember]
        private readonly Guid m_value;

        /// <summary>
        /// Equal to default(GuidId&lt;T&gt;), because both wrap Guid.Empty.
        /// </summary>
        public static GuidId<T> Empty => new GuidId<T>(Guid.Empty);

        private GuidId(Guid value)
        {
            m_value = value;
        }

        public override string ToString()
        {
            // Prefixes the tag type's name; for example, a GuidId<CameraId> prints as CameraId, a
            // colon, then the guid.
            return $"{typeof(T).Name}:{m_value}";
        }

        public override bool Equals(object obj)
        {
            return obj is GuidId<T> id && id.Equals(this);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public bool Equals(GuidId<T> other)
        {
            return m_value.Equals(other.m_value);
        }

        public int CompareTo(GuidId<T> g)
        {
            return m_value.CompareTo(g.m_value);
        }

        /// <summary>
        /// Non-generic comparison used by sorting APIs. A null argument makes this instance sort
        /// after it, so the method returns 1. Any other type throws. Otherwise it defers to the
        /// typed overload.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is null)
            {
                return 1;
            }

            if (!(obj is GuidId<T> id))
            {
                throw new ArgumentException($"Wrong type: expected GuidId<{typeof(T).Name}> but got {obj.GetType().FullName}");
            }

            return CompareTo(id);
        }

        public static GuidId<T> NewGuid()
        {
            return new GuidId<T>(Guid.NewGuid());
        }

        public static Guid CastFrom(GuidId<T> value)
        {
            return (Guid)value;
        }

        public static GuidId<T> CastTo(Guid value)
        {
            return (GuidId<T>)value;
        }

        public static bool operator ==(GuidId<T> left, GuidId<T> right) => left.Equals(right);

        public static bool operator !=(GuidId<T> left, GuidId<T> right) => !left.Equals(right);

        public static explicit operator Guid(GuidId<T> id)
        {
            return id.m_value;
        }

        public static explicit operator GuidId<T>(Guid value)
        {
            return new GuidId<T>(value);
        }

        /// <summary>
        /// Maps a null Guid? to a null GuidId&lt;T&gt;? instead of throwing, and wraps a value when
        /// there is one.
        /// </summary>
        public static explicit operator GuidId<T>?(Guid? g)
        {
            return g.HasValue ? new GuidId<T>(g.Value) : (GuidId<T>?)null;
        }

        public static explicit operator Guid?(GuidId<T>? id)
        {
            return id?.m_value;
        }
    }
}
