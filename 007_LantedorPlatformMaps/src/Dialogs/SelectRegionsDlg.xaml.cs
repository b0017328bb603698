namespace Lantedor.Platform.Maps.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Mapping.Wkt;
    using Lantedor.Mapping.Wkt.Serialization;
    using Lantedor.Platform.Windows.Controls;
    
    /// <summary>
    /// Interaction logic for SelectRegionsDlg.xaml.
    /// </summary>
    public partial class SelectRegionsDlg : WorkspaceWindow
    {
        //
        // Public properties
        //

        /// <summary> Holds the Polygons property.</summary>
        public IList<Polygon> Polygons
        {
            // Each read asks the designer afresh, so it reflects the current drawings.
            get { return m_regionsDesigner.GetPolygons(); }
            set { m_regionsDesigner.SetPolygons(value); }
        }

        /// <summary> Holds the s_logger field.</summary>
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(SelectRegionsDlg));

        //
        // Constructors
        //

        /// <summary> Initializes a new instance of the <see cref="SelectRegionsDlg"/> class.</summary>
        public SelectRegionsDlg()
        {
            InitializeComponent();
        }

        /// <summary> Sets the polygons.</summary>
        /// <param name="serializedGeometry">The serialized geometry.</param>
        /// <returns> The value.</returns>
        public bool SetPolygons(string serializedGeometry)
        {
            try
            {
                var geometry = Geometry.Deserialize<WktSerializer>(serializedGeometry);
                // Any geometry is flattened into the designer's polygon list.
                Polygons = geometry.ToPolygons();
            }
            catch (Exception ex)
            {
                s_logger.TraceInformation(ex, "Unable to deserialize given region(s).");
                return false;
            }

            return true;
        }
        
        /// <summary> Performs the necessary initialization that needs to be done after the workspace is set.</summary>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            // The designer needs the workspace too, so this must run before the dialog is shown.
            m_regionsDesigner.Initialize(workspace);
        }

        /// <summary> Called when OnButtonCancelClick is clicked.</summary>
        /// <param name="sender"> The sender object.</param>
        /// <param name="e">        The RoutedEventArgs instance containing the data for the event.</param>
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // Closes the modal dialog, and ShowDialog returns false, so callers leave their
            // criteria as they were.
            DialogResult = false;
        }

        /// <summary> Called when OnButtonOkClick is clicked.</summary>
        /// <param name="sender"> The sender object.</param>
        /// <param name="e">        The RoutedEventArgs instance containing the data for the event.</param>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Closes the modal dialog, and ShowDialog returns true, so callers read Polygons.
            DialogResult = true;
        }

        /// <summary> Releases resources held from this instance.</summary>
        /// <param name="disposing">true if releasing all resources, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The designer is disposed before the base window.
                m_regionsDesigner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
