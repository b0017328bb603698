// Stand-in for the base library's Lantedor.Threading.Tasks.AsyncManualResetEvent; the maker's base libraries are not shipped.
namespace Lantedor.Threading.Tasks
{
    public class AsyncManualResetEvent
    {
    }
}
