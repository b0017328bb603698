// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorWindow; the host is not shipped.
using System;
using System.ComponentModel;
using System.Windows;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    /// <summary>
    /// The main window of the workspace on one monitor.
    /// </summary>
    public interface IMonitorWindow
    {
        bool IsActive { get; }

        Window Owner { get; set; }

        WindowState WindowState { get; }

        event EventHandler Activated;

        event EventHandler Deactivated;

        event CancelEventHandler Closing;

        void Close();

        void Show();

        Rect TaskbarBounds { get; }
    }
}
