// Stand-in for the host's Lantedor.Configuration.Settings.Sections.DebugMethodAttribute; the host is not shipped.
using System;

namespace Lantedor.Configuration.Settings.Sections
{
    /// <summary>
    /// Marks a method that can be called from the debug console.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DebugMethodAttribute : Attribute
    {
    }
}
