namespace Lantedor.UnitAssistant.Interface.Common
{
    /// <summary>
    /// Tells which module type to load and from which assembly, and whether to load it.
    /// </summary>
    public interface IComponentInfo
    {
        bool IsEnabled { get; }

        string AssemblyName { get; }

        string TypeName { get; }

        /// <summary>
        /// True when both names are given.
        /// </summary>
        bool IsValid();
    }
}
