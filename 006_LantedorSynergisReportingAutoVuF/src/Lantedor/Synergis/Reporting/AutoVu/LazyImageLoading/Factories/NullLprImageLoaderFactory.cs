/*
 * Supplies an image loader that does nothing: it never reports merging, keeps no event handlers
 * and ignores image set registrations.
 */
using System;
using Lantedor.Platform.Common.Workspace.Collaboration;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories
{
    /// <summary>
    /// Creates loaders that load no image, for results shown without images.
    /// </summary>
    public sealed class NullLprImageLoaderFactory : ILprImageLoaderFactory
    {
        /// <summary>
        /// A new loader is returned on each call; the report fields are not used.
        /// </summary>
        public ILprImageLoader CreateImageLoader(IFieldCollection reportFields)
        {
            return new NullLprImageLoader();
        }

        private sealed class NullLprImageLoader : ILprImageLoader
        {
            public bool IsDataMerging => false;

            /// <summary>
            /// Subscriptions are dropped, so a result's OnIsMergingChanged handler is never called
            /// through this loader.
            /// </summary>
            public event EventHandler DataIsMergingChanged
            {
                add { }
                remove { }
            }

            public void RegisterImageSet(string setName, params string[] imageColumns)
            {
            }
        }
    }
}
