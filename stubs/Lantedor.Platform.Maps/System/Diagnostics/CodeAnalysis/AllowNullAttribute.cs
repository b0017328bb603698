// Stand-in for .NET's System.Diagnostics.CodeAnalysis.AllowNullAttribute, which .NET Framework 4.8 holds only as internal.
using System;

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Nullable analysis:
    /// null is allowed as an input even where the type says otherwise.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
    internal sealed class AllowNullAttribute : Attribute
    {
    }
}
