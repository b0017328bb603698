// Stand-in for Microsoft.Owin.PathString and HostString (the OWIN libraries are not served here): a request
// path ("/api/SharedGpacks") and a request host ("localhost:4595").
using System;

namespace Microsoft.Owin
{
    public struct PathString : IEquatable<PathString>
    {
        public PathString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value[0] != '/')
            {
                throw new ArgumentException("The path must start with '/'.", nameof(value));
            }

            Value = value ?? string.Empty;
        }

        public string Value { get; }

        /// <summary>
        /// True when this path is <paramref name="other"/> or lies below it, segment-wise and ignoring case;
        /// <paramref name="remaining"/> is then the rest ("" or "/...").
        /// </summary>
        public bool StartsWithSegments(PathString other, out PathString remaining)
        {
            var value = Value ?? string.Empty;
            var prefix = (other.Value ?? string.Empty).TrimEnd('/');
            if (value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && (value.Length == prefix.Length || value[prefix.Length] == '/'))
            {
                remaining = new PathString(value.Substring(prefix.Length));
                return true;
            }

            remaining = new PathString(string.Empty);
            return false;
        }

        public bool Equals(PathString other) => string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is PathString other && Equals(other);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Value ?? string.Empty);

        public override string ToString() => Value;
    }

    public struct HostString
    {
        public HostString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;
    }
}
