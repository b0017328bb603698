using Lantedor.Platform.Common.Workspace.Collaboration;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories
{
    /// <summary>
    /// Creates the image loader of a reads result.
    /// </summary>
    public interface ILprImageLoaderFactory
    {
        ILprImageLoader CreateImageLoader(IFieldCollection reportFields);
    }
}
