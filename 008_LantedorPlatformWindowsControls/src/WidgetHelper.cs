using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Dashboard;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.XmlBusinessObjects.Widget;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Widget extension
    /// </summary>
    public static class WidgetHelper
    {
        /// <summary>
        /// Default value of refresh interval for widget
        /// </summary>
        public static TimeSpan DefaultRefreshInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Default <see cref="Size"/> of the <see cref="IWidget"/>
        /// </summary>
        public static readonly Size DefaultWidgetSize = new Size(2, 2);

        /// <summary>
        /// Default value of minumum <see cref="Size"/> of the <see cref="IWidget"/>
        /// </summary>
        public static readonly Size DefaultMinWidgetSize = new Size(2, 2);

        /// <summary>
        /// Default value of maximum <see cref="Size"/> of the <see cref="IWidget"/>
        /// </summary>
        public static readonly Size DefaultMaxWidgetSize = new Size(Int32.MaxValue, Int32.MaxValue);

        /// <summary>
        ///  Default wall display background color.
        /// </summary>
        public static readonly Color DefaultBackgroundColor = Color.FromRgb(40, 40, 40);

        /// <summary>
        /// Default refresh state for widget
        /// </summary>
        public const bool DefaultIsRefreshable = true;

        /// <summary>
        /// Default value whether widget can resize Vertically
        /// </summary>
        public const bool DefaultIsResizableVertically = true;

        /// <summary>
        /// Default value whether widget can resize Horizontally
        /// </summary>
        public const bool DefaultIsResizableHorizontally = true;

        /// <summary>
        /// Create Tile <see cref="IWidget"/> using <see cref="IWidgetBuilder"/> in workspace
        /// </summary>
        public static IWidget CreateTileWidget(IWorkspace workspace, Guid entityId)
        {
            // Fixed builder type id. Only builders that report support for this context can
            // produce the tile.
            var builderContext = new WidgetBuilderContext(new Guid("3BF9D981-D912-456A-B9B1-C4AB56AEBD85"));
            var widgetBuilders = ((Lantedor.Workspace.IWorkspace)workspace).Components.Get<IWidgetBuilder>(Components.WidgetBuilder);
            // Builders with the lowest Priority are tried first, and the first one that both
            // supports the context and grants the privilege wins. OrderBy is stable, so builders
            // with equal priority keep their registration order.
            foreach (var builder in widgetBuilders.OrderBy(x => x.Priority))
            {
                if (builder.IsSupported(builderContext) && builder.HasPrivilege(workspace))
                {
                    var widget = builder.CreateWidget(builderContext);
                    // The widget is initialized with the workspace before its configuration is
                    // set. The configuration is the JSON of a TileWidgetData that has only
                    // SelectedEntity filled in.
                    widget.Initialize(workspace);
                    widget.SpecificConfiguration = JsonConvert.SerializeObject(new TileWidgetData 
                        { SelectedEntity = entityId});
                    return widget;
                }
            }

            // Null when no builder qualifies, so callers must check the result.
            return null;
        }

        /// <summary>
        ///  Return all widget tools available for the <see cref="DashboardTaskMode.Edition"/>
        /// </summary>
        internal static List<WidgetTool> GetWidgetTools(IWorkspace workspace, ILogger logger = null)
        {
            logger?.TraceDebug("Finding all widget types available for dashboard....");
            var widgetTools = new List<WidgetTool>();
            // A null workspace, or one with no services, gives an empty list instead of an
            // exception.
            if (((Lantedor.Workspace.IWorkspace)workspace)?.Services == null)
            {
                return widgetTools;
            }

            // The widget service may be absent. In that case every tool gets a null category.
            var widgetService = ((Lantedor.Workspace.IWorkspace)workspace).Services.Get<IWidgetService>();
            var widgetBuilders = ((Lantedor.Workspace.IWorkspace)workspace).Components.Get<IWidgetBuilder>(Components.WidgetBuilder);

            // Unlike CreateTileWidget, this loop neither filters by privilege nor sorts. Every
            // registered builder yields a tool.
            foreach (var widgetBuilder in widgetBuilders)
            {
                widgetTools.Add(new WidgetTool(widgetBuilder, widgetService?.GetWidgetCategory(widgetBuilder.Category)));
            }

            logger?.TraceDebug("{0} widgets found available to use in the dashboard task", widgetTools.Count);
            return widgetTools;
        }

        /// <summary>
        ///  Get the width size of the dashboard.
        /// </summary>
        /// <param name="widgets">Collection of widgets.</param>
        /// <returns>The width size of the dashboard.</returns>
        public static int GetWidgetMaxColumnCount(ObservableCollection<IWidget> widgets)
        {
            // Position plus size gives the right edge in grid cells. Example: a widget at X=3 with
            // width 2 needs 5 columns. An empty collection gives 0, and the cast truncates any
            // fraction.
            int numberOfColumns = 0;
            foreach (var widget in widgets)
            {
                int columnCount = (int)(widget.WidgetSize.Width + widget.Position.X);
                if (columnCount > numberOfColumns)
                {
                    numberOfColumns = columnCount;
                }
            }

            return numberOfColumns;
        }

        /// <summary>
        ///  Get the height size of the dashboard.
        /// </summary>
        /// <param name="widgets">Collection of widgets.</param>
        /// <returns>The height size of the dashboard.</returns>
        public static int GetWidgetMaxRowCount(ObservableCollection<IWidget> widgets)
        {
            int numberOfRows = 0;
            foreach (var widget in widgets)
            {
                // Same rule for rows. Example: a widget at Y=1 with height 2 needs 3 rows.
                int rowCount = (int)(widget.WidgetSize.Height + widget.Position.Y);
                if (rowCount > numberOfRows)
                {
                    numberOfRows = rowCount;
                }
            }

            return numberOfRows;
        }

        /// <summary>
        /// Returns the maximum number of entities to return in a query
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static int GetMaximumResultCount(IWorkspace workspace)
        {
            const int defaultMaxReports = 500;

            // A missing workspace, a missing "Performance" section, a missing key or a value that
            // is not an int all fall back to 500.
            var options = ((Lantedor.Workspace.IWorkspace)workspace)?.Options["Performance"];
            var maxReports = options?["MaxCameraPerReportsResult"];
            return maxReports is int ? (int)maxReports : defaultMaxReports;
        }
    }
}
