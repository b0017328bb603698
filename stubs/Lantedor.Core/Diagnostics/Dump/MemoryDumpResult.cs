// Stand-in for the base library's Lantedor.Diagnostics.Dump result of a memory dump; the maker's base libraries are not shipped.
namespace Lantedor.Diagnostics.Dump
{
    public class MemoryDumpResult
    {
        public string OutputFileOrFolder { get; set; }
    }
}
