using System;
using Lantedor.Platform.Common.Workspace.Collaboration;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Reads result whose images are loaded on demand by an image loader and written out by an export manager.
    /// </summary>
    public class AutoVuSupportImagesReportResult : ReportResult
    {
        #region Fields

        /// <summary>
        /// The image sets an export of this result writes out.
        /// </summary>
        protected readonly LprImageExportManager m_imageExportManager = new LprImageExportManager();

        /// <summary>
        /// True while rows are merged into Data.
        /// </summary>
        protected bool m_isMergingRows;

        #endregion Fields

        #region Constructors

        public AutoVuSupportImagesReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
        {
            ImageLoader = imageLoaderFactory.CreateImageLoader(reportFields);
            ImageLoader.DataIsMergingChanged += OnIsMergingChanged;
        }

        #endregion Constructors

        #region Properties

        public ILprImageLoader ImageLoader { get; }

        #endregion Properties

        #region Members

        /// <summary>
        /// Once the loader has merged its images, the view is shown again, unless rows are being merged, which
        /// refresh it when done.
        /// </summary>
        protected void OnIsMergingChanged(object sender, EventArgs e)
        {
            if (!ImageLoader.IsDataMerging && !m_isMergingRows)
            {
                InvalidateDataView();
            }
        }

        #endregion Members
    }
}
