// Stand-in for the base library's Lantedor.Diagnostics.Dump.MemoryDumpManager; the maker's base libraries are not shipped.
// It writes no dump and returns no result.
using System.Diagnostics;

namespace Lantedor.Diagnostics.Dump
{
    public class MemoryDumpManager
    {
        public static MemoryDumpManager DefaultManager { get; } = new MemoryDumpManager();

        public MemoryDumpResult CreateManualDump(Process process, string reason) => null;

        public static void CreateCrashDump(System.Exception exception)
        {
        }
    }
}
