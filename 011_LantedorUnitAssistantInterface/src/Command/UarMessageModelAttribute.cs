/*
 * Declares a marker attribute with no data, usable on classes, structs and enums.
 */
using System;

namespace Lantedor.UnitAssistant.Interface.Command
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public sealed class UarMessageModelAttribute : Attribute
    {
        /// <inheritdoc />
        public UarMessageModelAttribute() { }
    }
}
