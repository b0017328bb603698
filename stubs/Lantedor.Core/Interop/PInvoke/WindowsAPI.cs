// Stand-in for the base library's Lantedor.Interop.PInvoke.WindowsAPI (user32/gdi32 calls); the maker's base libraries are not shipped.
using System;

namespace Lantedor.Interop.PInvoke
{
    /// <summary>
    /// Every call here does nothing: GetMonitorCount gives 1, and the rest give false, 0 or
    /// IntPtr.Zero, which the user32 and gdi32 functions of those names return on failure.
    /// </summary>
    public static class WindowsAPI
    {
        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags) => false;

        public static uint SendInput(uint count, INPUT[] inputs, int size) => 0;

        public static bool GetCursorPos(ref POINT point) => false;

        public static bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement) => false;

        public static bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement) => false;

        public static int GetWindowLong(IntPtr hWnd, int index) => 0;

        public static int SetWindowLong(IntPtr hWnd, int index, int newLong) => 0;

        public static bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO info) => false;

        public static IntPtr MonitorFromWindow(IntPtr hWnd, MonitorFromWindow flags) => IntPtr.Zero;

        public static bool GetClientRect(IntPtr hWnd, ref RECT rect) => false;

        public static bool GetWindowRect(IntPtr hWnd, ref RECT rect) => false;

        public static bool RedrawWindow(IntPtr hWnd, IntPtr rectUpdate, IntPtr hrgnUpdate, uint flags) => false;

        public static IntPtr CreateRectRgn(int left, int top, int right, int bottom) => IntPtr.Zero;

        public static int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int combineMode) => 0;

        public static bool SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool redraw) => false;

        public static bool DeleteObject(IntPtr hObject) => false;

        public static IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowTitle) => IntPtr.Zero;

        public static bool SetForegroundWindow(IntPtr hWnd) => false;

        public static int GetMonitorCount() => 1;
    }
}
