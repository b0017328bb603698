// Stand-in for the host's Lantedor.Diagnostics.MemoryProfiler; the host is not shipped.
namespace Lantedor.Diagnostics
{
    /// <summary>
    /// Counts live instances for memory diagnostics (nothing is counted here).
    /// </summary>
    public static class MemoryProfiler
    {
        public static void AddInstance(object instance)
        {
        }

        public static void RemoveInstance(object instance)
        {
        }
    }
}
