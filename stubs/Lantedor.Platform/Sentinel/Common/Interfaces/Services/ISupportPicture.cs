// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.ISupportPicture; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// An entity with a picture.
    /// </summary>
    public interface ISupportPicture
    {
        ImageSource GetPicture();
    }
}
