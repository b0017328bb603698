// Stand-in for the host's Lantedor.Diagnostics.Logging.LogAttribute; the host is not shipped.
using System;

namespace Lantedor.Diagnostics.Logging
{
    /// <summary>
    /// Marks a class for the logging aspect (method entry and exit traces); the stand-in weaves nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class LogAttribute : Attribute
    {
        public bool AttributeExclude { get; set; }
    }
}
