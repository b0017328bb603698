// Stand-in for the base library's Lantedor.Interop.PInvoke.WindowsAPI (user32/gdi32 calls); the maker's base libraries are not shipped.
namespace Lantedor.Interop.PInvoke
{
    public static partial class WindowsAPI
    {
        public static int GetMonitorCount() => 1;
    }
}
