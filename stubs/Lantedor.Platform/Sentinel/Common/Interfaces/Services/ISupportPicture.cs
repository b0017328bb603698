// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.ISupportPicture; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// An entity with a picture.
    /// </summary>
    public partial interface ISupportPicture
    {
    }
}
