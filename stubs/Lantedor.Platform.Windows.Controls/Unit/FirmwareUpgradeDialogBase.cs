// Stand-in for the host's Lantedor.Platform.Windows.Controls.Unit.FirmwareUpgradeDialogBase; the host is not shipped.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Base of the firmware upgrade dialogs: the package file chosen by the user (or none, for the recommended
    /// packages), the cancellation of the work in progress and the upgrade request.
    /// </summary>
    public class FirmwareUpgradeDialogBase : WorkspaceWindow
    {
        public static readonly DependencyProperty TargetGroupPackPathProperty =
            DependencyProperty.Register("TargetGroupPackPath", typeof(string), typeof(FirmwareUpgradeDialogBase), new PropertyMetadata(null));

        public string TargetGroupPackPath
        {
            get { return (string)GetValue(TargetGroupPackPathProperty); }
            set { SetValue(TargetGroupPackPathProperty, value); }
        }

        /// <summary>
        /// The filter of the file dialog that picks a package.
        /// </summary>
        protected string FileFilter { get; set; }

        protected CancellationTokenSource CancellationTokenSource { get; } = new CancellationTokenSource();

        protected IDatastoreProxy Proxy => Workspace?.Proxy;

        /// <summary>
        /// The recommended package of a unit model and its firmware version; (0, null) when none is known.
        /// </summary>
        protected (int, string) LoadRecommendedFirmwareIndividual(EntityType entityType, string manufacturer, string model, string firmwareVersion)
        {
            return (0, null);
        }

        protected virtual void OnUpgradeClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        protected void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            CancellationTokenSource.Cancel();
            DialogResult = false;
        }

        protected void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = FileFilter };
            if (dialog.ShowDialog(this) == true)
            {
                TargetGroupPackPath = dialog.FileName;
            }
        }

        /// <summary>
        /// Back to the recommended packages: no chosen file.
        /// </summary>
        protected void OnRevertRecommendedClick(object sender, RoutedEventArgs e)
        {
            TargetGroupPackPath = null;
        }

        protected void OnShowBrowseContextMenu(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement element && element.ContextMenu != null)
            {
                element.ContextMenu.PlacementTarget = element;
                element.ContextMenu.IsOpen = true;
            }
        }
    }
}
