using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Windows.Controls
{
    using Interop = Lantedor.Interop.PInvoke;
    using Media = System.Windows.Media;
    using Registry = Microsoft.Win32;
    using Forms = System.Windows.Forms;

    /// <summary>
    /// Window that can span all monitors or any subset of them.
    /// </summary>
    public class MultiMonitorWindow : Window, IDisposable
    {
        /// <summary>
        /// This handle of this window.
        /// </summary>
        private readonly IntPtr m_hwnd;

        /// <summary>
        /// This window's HWND source.
        /// </summary>
        private HwndSource m_hwndSource;

        /// <summary>
        /// Source of parent HWND.
        /// </summary>
        private HwndSource m_hwndParentSource;

        /// <summary>
        /// Gets or sets all the monitors that should be clipped from this window.
        /// </summary>
        /// <value>The numbers correspond to that of the monitor.</value>
        public IList<int> ClippedMonitors
        {
            // Returns a copy, so callers cannot change the internal list.
            get { return new List<int>(m_clippedMonitors); }

            set
            {
                // Null clears every clipped monitor. Only numbers from 1 to the screen count at
                // assignment time are kept, and duplicates are not removed.
                m_clippedMonitors.Clear();

                if (value != null)
                {
                    int screens = Forms.Screen.AllScreens.Length;
                    foreach (int number in value)
                    {
                        if (number > 0 && number <= screens)
                        {
                            m_clippedMonitors.Add(number);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the window should be clipped from Windows' taskbar.
        /// </summary>
        /// <value>True if the window should avoid colliding with Windows' taskbar.</value>
        public bool ClipWindowsTaskbar { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiMonitorWindow"/> class.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        public MultiMonitorWindow(Window parentWindow)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Background = Media.Brushes.Transparent;

            // Capture the handle
            WindowInteropHelper interop = new WindowInteropHelper(this);
            // Creates the HWND before the window is shown so the hook, extended style and region
            // can be applied at once.
            interop.EnsureHandle();
            m_hwnd = interop.Handle;

            m_hwndSource = HwndSource.FromHwnd(m_hwnd);
            if (m_hwndSource != null)
            {
                m_hwndSource.AddHook(OnWndProc);
            }

            // Set extended style
            Interop.WindowExStyles exStyle = (Interop.WindowExStyles)Interop.WindowsAPI.GetWindowLong(m_hwnd, (int)Interop.WindowLongIndex.EXSTYLE);
            // WS_EX_NOACTIVATE keeps clicks on this window from taking activation; see the
            // WM_MOUSEACTIVATE handling in OnWndProc.
            exStyle |= Interop.WindowExStyles.WS_EX_NOACTIVATE;
            Interop.WindowsAPI.SetWindowLong(m_hwnd, (int)Interop.WindowLongIndex.EXSTYLE, (int)exStyle);

            var parentHandle = parentWindow.GetHandle();
            m_hwndParentSource = HwndSource.FromHwnd(parentHandle);

            // Get the dpi ratio for proper windows sizing
            PresentationSource source = PresentationSource.FromVisual(parentWindow);
            if (source != null)
            {
                Media.CompositionTarget target = source.CompositionTarget;
                if (target != null)
                {
                    // Device pixels per device-independent unit, for example 1.5 at 150% scaling.
                    // Both ratios stay 1 when the parent has no presentation source yet.
                    Media.Matrix matrix = target.TransformToDevice;
                    m_dpiRatioX = matrix.M11;
                    m_dpiRatioY = matrix.M22;
                }
            }

            // The static event holds a reference to this window until Dispose unsubscribes.
            Registry.SystemEvents.DisplaySettingsChanged += OnSystemEventsDisplaySettingsChanged;
        }

        /// <summary>
        /// Updates the window bounds so that all monitors available are taken into account.
        /// </summary>
        public void UpdateBounds()
        {
            UpdateBounds(null, false);
        }

        /// <summary>
        /// Updates the window bounds so that all monitors available are taken into account.
        /// </summary>
        /// <param name="monitor">The monitor in which the window is visible.</param>
        /// <param name="visibleOnMonitor">Whether or not the window must be clipped from the monitor.</param>
        public void UpdateBounds(Lantedor.Workspace.Monitors.IMonitor monitor, bool visibleOnMonitor)
        {
            // Dispose old handles
            DisposeHandles();

            // Get the monitor that contains the full screen window
            Forms.Screen fullScreenMonitor = null;
            if (monitor != null)
            {
                Window window = monitor.Window;
                // Only a maximized monitor window counts as full screen.
                if (window is Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorWindow && window.WindowState == WindowState.Maximized)
                {
                    fullScreenMonitor = Forms.Screen.FromHandle(window.GetHandle());
                }
            }

            // Calculate actual bounds for this window
            Rect total = GetAbsoluteDesktopBounds();
            // total starts at the origin, so its Width and Height are also its right and bottom
            // edges.
            IntPtr desktopHandle = Interop.WindowsAPI.CreateRectRgn((int)total.Left, (int)total.Top, (int)total.Width, (int)total.Height);

            m_handles.Add(desktopHandle);

            // Combine region for clipped monitors
            Forms.Screen[] screens = Forms.Screen.AllScreens;
            for (int index = 0; index < screens.Length; index++)
            {
                Forms.Screen screen = screens[index];
                Rect screenRect = DesktopHelper.GetAbsoluteBounds(screen);

                // Monitor numbers are 1-based positions in AllScreens. XOR takes the screen area
                // out of the desktop region.
                if (m_clippedMonitors.Contains(index + 1) || (screen.Equals(fullScreenMonitor) && !visibleOnMonitor))
                {
                    IntPtr monitorHandle = Interop.WindowsAPI.CreateRectRgn(
                        (int)screenRect.X,
                        (int)screenRect.Y,
                        (int)(screenRect.X + screenRect.Width),
                        (int)(screenRect.Y + screenRect.Height));

                    m_handles.Add(monitorHandle);

                    Interop.WindowsAPI.CombineRgn(desktopHandle, monitorHandle, desktopHandle, (int)Interop.SelectCombineModes.RGN_XOR);
                }
            }

            // Clip the window from Windows' taskbar
            if (ClipWindowsTaskbar)
            {
                // The primary taskbar class is searched before the secondary one. Each search
                // passes the previous match to walk every top-level window of that class. A zero
                // result moves to the next class, and the walk restarts from the first window
                // because the handle is then zero.
                Queue<string> taskbarClassNames = new Queue<string>(2);
                taskbarClassNames.Enqueue("Shell_TrayWnd");
                taskbarClassNames.Enqueue("Shell_SecondaryTrayWnd");

                IntPtr nextTaskbarWindowHandle = IntPtr.Zero;
                string className = taskbarClassNames.Dequeue();

                while (className != null)
                {
                    nextTaskbarWindowHandle = Interop.WindowsAPI.FindWindowEx(IntPtr.Zero, nextTaskbarWindowHandle, className, "");

                    if (nextTaskbarWindowHandle == IntPtr.Zero)
                    {
                        if (taskbarClassNames.Count == 0)
                        {
                            className = null;
                        }
                        else
                        {
                            className = taskbarClassNames.Dequeue();
                        }
                    }
                    else
                    {
                        Interop.RECT taskbarRect = default(Interop.RECT);
                        if (Interop.WindowsAPI.GetWindowRect(nextTaskbarWindowHandle, ref taskbarRect))
                        {
                            Rectangle taskbarWindowRect = Rectangle.FromLTRB(taskbarRect.left, taskbarRect.top, taskbarRect.right, taskbarRect.bottom);
                            Forms.Screen nextScreen = Forms.Screen.FromRectangle(taskbarWindowRect);
                            // Taskbars on clipped monitors are skipped because that area was
                            // already removed; a second XOR would add it back.
                            int index = Array.IndexOf(screens, nextScreen) + 1;

                            if (!m_clippedMonitors.Contains(index))
                            {
                                // Converts screen pixels to window-relative coordinates, as the
                                // region uses. PointFromScreen throws when the window has no
                                // presentation source.
                                Point topLeft = PointFromScreen(new Point(taskbarWindowRect.X, taskbarWindowRect.Y));
                                Point bottomRight = PointFromScreen(new Point(taskbarWindowRect.Right, taskbarWindowRect.Bottom));

                                IntPtr taskbarHandle = Interop.WindowsAPI.CreateRectRgn((int)(topLeft.X * m_dpiRatioX), (int)(topLeft.Y * m_dpiRatioY), (int)(bottomRight.X * m_dpiRatioX), (int)(bottomRight.Y * m_dpiRatioY));
                                m_handles.Add(taskbarHandle);

                                Interop.WindowsAPI.CombineRgn(
                                    desktopHandle,
                                    taskbarHandle,
                                    desktopHandle,
                                    (int)Interop.SelectCombineModes.RGN_XOR);
                            }
                        }
                    }
                }
            }

            // Take ad de-clip Task Bar space for fullscreen window
            if (fullScreenMonitor != null)
            {
                // TaskbarBounds is relative to the monitor, so it is offset by the monitor
                // location. If the taskbar clipping above already removed this area, the XOR
                // restores it; otherwise it removes it.
                Window window = monitor.Window;
                if (window is Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorWindow && window.WindowState == WindowState.Maximized)
                {
                    if (visibleOnMonitor)
                    {
                        Rect monitorRect = DesktopHelper.GetAbsoluteBounds(fullScreenMonitor);
                        Rect taskBarRect = ((Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorWindow)window).TaskbarBounds;
                        var monitorLocation = monitorRect.Location;
                        Rectangle taskbarRectangle = new Rectangle(
                            (int)(taskBarRect.Left + monitorLocation.X),
                            (int)(taskBarRect.Top + monitorLocation.Y),
                            (int)taskBarRect.Width,
                            (int)taskBarRect.Height);

                        IntPtr taskbarHandle = Interop.WindowsAPI.CreateRectRgn(
                            taskbarRectangle.X,
                            taskbarRectangle.Y,
                            taskbarRectangle.Right,
                            taskbarRectangle.Bottom);

                        m_handles.Add(taskbarHandle);

                        Interop.WindowsAPI.CombineRgn(
                            desktopHandle,
                            taskbarHandle,
                            desktopHandle,
                            (int)Interop.SelectCombineModes.RGN_XOR);
                    }
                }
            }

            // Passing true redraws the window with the new region at once.
            bool result = Interop.WindowsAPI.SetWindowRgn(m_hwnd, desktopHandle, true);
            if (result)
            {
                // The system owns the region once it is set on the window.
                m_handles.Remove(desktopHandle);
            }
        }

        /// <summary>
        /// Disposes all handles stored in memory.
        /// </summary>
        private void DisposeHandles()
        {
            foreach (IntPtr handle in m_handles)
            {
                Interop.WindowsAPI.DeleteObject(handle);
            }

            // Clearing the list means no region handle is deleted twice.
            m_handles.Clear();
        }

        /// <summary>
        /// Gets the absolute size of the desktop.
        /// </summary>
        /// <returns>A rectangle that contains all potential monitors.</returns>
        private Rect GetAbsoluteDesktopBounds()
        {
            // Grows from the primary screen to the union of all screens. A 1920x1080 primary at
            // 0,0 and a 1280x1024 screen at -1280,0 give x from -1280 to 1920, a width of 3200 and
            // a height of 1080.
            Rectangle primaryMonitorRect = Forms.Screen.PrimaryScreen.Bounds;
            double minX = primaryMonitorRect.X;
            double minY = primaryMonitorRect.Y;
            double maxX = primaryMonitorRect.Right;
            double maxY = primaryMonitorRect.Bottom;

            Forms.Screen[] screens = Forms.Screen.AllScreens;

            foreach (Forms.Screen target in screens)
            {
                Rectangle monitorRect = target.Bounds;

                // Keep *TOP* *RIGHT* *LEFT* and *BOTTOM* borders to make it *FULLSCREEN*
                // This works no matter what side Taskbar is docked on
                minX = Math.Min(minX, monitorRect.Left);
                minY = Math.Min(minY, monitorRect.Top);
                maxX = Math.Max(maxX, monitorRect.Right);
                maxY = Math.Max(maxY, monitorRect.Bottom);
            }

            Rect rcDesktop = new Rect(minX, minY, maxX - minX, maxY - minY);

            // Adjust the tool position.
            Top = rcDesktop.Top / m_dpiRatioY;
            Left = rcDesktop.Left / m_dpiRatioX;
            Height = rcDesktop.Height;
            Width = rcDesktop.Width;

            // At the origin, because window regions are relative to the window.
            return new Rect(0, 0, rcDesktop.Width, rcDesktop.Height);
        }

        /// <summary>
        /// Occurs when the displays settings state changed.
        /// </summary>
        /// <param name="sender">The object that has sent the notification.</param>
        /// <param name="e">The event args.</param>
        private void OnSystemEventsDisplaySettingsChanged(object sender, EventArgs e)
        {
            // Uses no monitor, so the full-screen handling of an earlier UpdateBounds(monitor,
            // visibleOnMonitor) call is not kept.
            UpdateBounds();
        }

        /// <summary>
        /// Intercepts some window messages.
        /// </summary>
        /// <param name="hwnd">The window's handle.</param>
        /// <param name="msg">The incoming message.</param>
        /// <param name="wParam">A word parameter.</param>
        /// <param name="lParam">A long parameter.</param>
        /// <param name="handled">Whether the message has been handled or not.</param>
        /// <returns>
        /// If <paramref name="handled"/> is set to true, the return value is processed by WPF.
        /// If <paramref name="handled"/> is set to false, Windows will continue processing.
        /// </returns>
        private IntPtr OnWndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            Interop.Msg message = (Interop.Msg)msg;

            if (message == Interop.Msg.WM_MOUSEACTIVATE)
            {
                // A click brings the parent to the foreground, and MA_NOACTIVATE keeps this window
                // from becoming active.
                Interop.WindowsAPI.SetForegroundWindow(m_hwndParentSource.Handle);
                handled = true;
                return new IntPtr((int)Interop.MouseActivateFlags.MA_NOACTIVATE);
            }

            return IntPtr.Zero;
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~MultiMonitorWindow()
        {
            // The finalizer path leaves the HwndSource alone but still unsubscribes and deletes
            // the regions.
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            // If you need thread safety, use a lock around these
            // operations as well.
            if (disposing)
            {
                // Free managed resources
                if (m_hwndSource != null)
                {
                    m_hwndSource.RemoveHook(OnWndProc);
                    m_hwndSource.Dispose();
                }
            }

            Registry.SystemEvents.DisplaySettingsChanged -= OnSystemEventsDisplaySettingsChanged;

            // Free native resources if there are any.
            DisposeHandles();

            m_hwndSource = null;
            m_hwndParentSource = null;
        }
        #endregion

        /// <summary>
        /// The current horizontal dpi ratio to account for scaling.
        /// </summary>
        private readonly double m_dpiRatioX = 1;

        /// <summary>
        /// The current vertical dpi ratio to account for scaling.
        /// </summary>
        private readonly double m_dpiRatioY = 1;

        /// <summary>
        /// All generated handles.
        /// </summary>
        private readonly List<IntPtr> m_handles = new List<IntPtr>();

        /// <summary>
        /// All monitor numbers that should not be part of the window. Invalid monitors aren't part of this list.
        /// </summary>
        private readonly List<int> m_clippedMonitors = new List<int>();
    }
}
