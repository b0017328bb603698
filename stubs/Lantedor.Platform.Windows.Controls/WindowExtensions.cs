// Stand-in for the host's window extensions in Lantedor.Platform.Windows.Controls; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Interop;

namespace Lantedor.Platform.Windows.Controls
{
    public static class WindowExtensions
    {
        public static IntPtr GetHandle(this Window window) => new WindowInteropHelper(window).Handle;
    }
}
