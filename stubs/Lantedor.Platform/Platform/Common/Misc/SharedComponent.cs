// Stand-in for the host's Lantedor.Platform.Common.Misc.SharedComponent; the host is not shipped.
namespace Lantedor.Platform.Common.Misc
{
    public static class SharedComponent
    {
        /// <summary>
        /// Views are moved between panels without the tree-walk handling while they are removed.
        /// </summary>
        public static bool AllowFastLayoutSwitching { get; set; }
    }
}
