using System;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading
{
    /// <summary>
    /// Loads the images of the reads on demand, by image set (the image columns of one read).
    /// </summary>
    public interface ILprImageLoader
    {
        /// <summary>
        /// True while loaded images are being merged into the result's rows.
        /// </summary>
        bool IsDataMerging { get; }

        event EventHandler DataIsMergingChanged;

        void RegisterImageSet(string setName, params string[] imageColumns);
    }
}
